/*
 * Counts played rounds against a round limit: SetLimitCount resets the count, PlayRound adds one,
 * and RemainCount is the limit minus rounds played, floored at zero.
 */
using UnityEngine;

public class LimitGameCount
{
    int m_iLimitCount;
    int m_iCurrentCount;

    /// <summary>
    /// count가 0일 경우 무한 count
    /// </summary>
    public void SetLimitCount(int count)
    {
        m_iLimitCount = count;
        m_iCurrentCount = 0;
    }

    /// <summary>
    /// 카운트 횟수를 증가
    /// </summary>
    public void PlayRound()
    {
        ++m_iCurrentCount;
    }

    public void AddLimitCount(int count)
    {
        if(m_iLimitCount > 0)
        {
            m_iLimitCount += count;
        }
    }

    public int CurrentCount
    {
        get
        {
            return m_iCurrentCount;
        }
    }

    public int LimitCount
    {
        get
        {
            return m_iLimitCount;
        }
    }

    public int RemainCount
    {
        get
        {
            // A zero limit stays zero, so RemainCount is 0 for an unlimited counter; check
            // LimitCount first.
            return Mathf.Max(LimitCount - CurrentCount, 0);
        }
    }
}
