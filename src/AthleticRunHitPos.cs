using UnityEngine;

/// <summary>
/// The fever hit mark. When fever starts the mark runs in and the hit button (this object's
/// children) shows: delayTime counts down from ArriveTime to 0 as the mark reaches the hit spot and
/// on below 0 after it, so a tap reads how late it came. The mark goes away at MissTime, when fever
/// ends, or on Stop.
/// </summary>
public class AthleticRunHitPos : MonoBehaviour
{
    private const float ArriveTime = 1.0f;
    private const float MissTime = -1.5f;

    public float delayTime;

    private bool m_isRun;
    private bool m_prevFever;

    void Start()
    {
        ShowButton(false);
    }

    void Update()
    {
        bool isFever = AthleticRunGameSystem.Instance.IsMaxFever;
        if (isFever && !m_prevFever)
        {
            delayTime = ArriveTime;
            m_isRun = true;
            ShowButton(true);
        }
        m_prevFever = isFever;

        if (m_isRun)
        {
            delayTime -= Time.deltaTime;
            if (delayTime < MissTime || !isFever) { Stop(); }
        }
    }

    public void Stop()
    {
        m_isRun = false;
        ShowButton(false);
    }

    private void ShowButton(bool isShow)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(isShow);
        }
    }
}
