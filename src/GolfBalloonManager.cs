/*
 * Spawns balloons from a fixed pool at a set of spawn points. Each active point waits for its own
 * start delay, then every 5 seconds takes the next pooled balloon in round-robin order and shows
 * it at the point's position. AddPattern steps through wider sets of active points, which
 * ShowClass switches on by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class GolfBalloonManager : MonoBehaviour {

    private List<GolfBalloon> m_BalloonList;
    private float[] m_Timer;
    private float[] m_DelayTimer;
    private int m_TimerCount;
    private int m_BalloonCount;

    private int m_Pattern;

    public Transform m_BalloonContainer;
    public GameObject[] m_Outer;

    private void Awake()
    {
        m_BalloonList = new List<GolfBalloon>();

        m_Timer = new float[m_BalloonContainer.childCount];
        for (int i = 0; i < m_BalloonContainer.childCount; i++)
        {
            GolfBalloon val = m_BalloonContainer.GetChild(i).GetComponent<GolfBalloon>();
            m_BalloonList.Add(val);
            val.gameObject.SetActive(false);
            // Starting at 5 lets a point spawn on its first frame after its delay, because any
            // positive deltaTime pushes the timer past 5.
            m_Timer[i] = 5.0f;
        }

        m_DelayTimer = new float[m_Outer.Length];
        for (int i = 0; i < m_Outer.Length; i++)
        {
            m_Outer[i].SetActive(false);
            m_DelayTimer[i] = 0.0f;
        }

        m_TimerCount = 0;
        m_BalloonCount = 0;

        m_Pattern = 0;
    }

	private void Update ()
    {
        for (int i = 0; i < m_Outer.Length; i++)
        {
            if (m_Outer[i].activeSelf == true)
            {
                if (m_DelayTimer[i] < GolfDefine.BALLOON_SHOW_DELAY_TIME[i])
                {
                    m_DelayTimer[i] += Time.deltaTime;
                    continue;
                }
                m_Timer[i] += Time.deltaTime;
                if (m_Timer[i] > 5.0f)
                {
                    m_Timer[i] = 0.0f;
                    // Show does nothing on a balloon that is still active, yet the pool index
                    // still advances, so that spawn is skipped rather than delayed.
                    m_BalloonList[m_BalloonCount].Show(m_Outer[i].transform.position);
                    m_BalloonCount++;
                    // The pool index wraps, so with four balloons the order is 0, 1, 2, 3, 0.
                    if (m_BalloonCount >= m_BalloonList.Count)
                    {
                        m_BalloonCount = 0;
                    }
                }
            }
        }
	}

    public void ShowClass(int _Class)
    {
        for (int i = 0; i < m_Outer.Length; i++)
        {
            // Only points whose index is below _Class are touched; ShowClass(3) enables points 0
            // to 2 and leaves the others as they are.
            if (i < _Class && m_Outer[i].activeSelf == false)
            {
                m_Outer[i].SetActive(true);
            }
        }
    }

    public void HideClass(int _Class)
    {
        for (int i = 0; i < m_Outer.Length; i++)
        {
            if (i < _Class && m_Outer[i].activeSelf == true)
            {
                m_Outer[i].SetActive(false);
            }
        }
    }

    public void AddPattern()
    {
        // The first call enables 3 points, the second 5 and the third 7; later calls only raise
        // the counter.
        switch (m_Pattern)
        {
        case 0:
            ShowClass(3);
            break;
        case 1:
            ShowClass(5);
            break;
        case 2:
            ShowClass(7);
            break;
        }

        m_Pattern++;
    }
}
