using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Left and right bomb warning signs. Warnings are queued when bombs are laid on the track ahead,
/// each with the seconds since the bomb before it, and shown one after another with those same gaps,
/// so the signs blink in the rhythm in which the bombs will come.
/// </summary>
public class BobsleighWarning : MonoBehaviour
{
    private const float ShowTime = 1.0f;

    public GameObject left;
    public GameObject right;

    private Queue<KeyValuePair<bool, float>> m_queue = new Queue<KeyValuePair<bool, float>>();
    private float m_sinceLast = float.MaxValue;
    private float m_leftTime;
    private float m_rightTime;

    void Awake()
    {
        left.SetActive(false);
        right.SetActive(false);
    }

    public void AddWarning(bool isRight, float delay)
    {
        m_queue.Enqueue(new KeyValuePair<bool, float>(isRight, delay));
    }

    void Update()
    {
        float deltaTime = BobsleighTimer.Instance.LateDeltaTime;
        m_sinceLast += deltaTime;
        // After a long quiet spell the first warning shows at once.
        if (m_queue.Count > 0 && m_sinceLast >= m_queue.Peek().Value)
        {
            if (m_queue.Dequeue().Key) { m_rightTime = ShowTime; }
            else { m_leftTime = ShowTime; }
            m_sinceLast = 0.0f;
        }

        m_leftTime = Mathf.Max(m_leftTime - deltaTime, 0.0f);
        m_rightTime = Mathf.Max(m_rightTime - deltaTime, 0.0f);
        if (left.activeSelf != (m_leftTime > 0.0f)) { left.SetActive(m_leftTime > 0.0f); }
        if (right.activeSelf != (m_rightTime > 0.0f)) { right.SetActive(m_rightTime > 0.0f); }
    }
}
