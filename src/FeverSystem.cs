/*
 * Tracks a fever gauge made of points and levels. Points added through AddFeverPoint raise the
 * level as they pass the thresholds in feverTerm, and UpdateTime drains them at the current
 * level's rate from decreaseGaugeInSecond. The drain is recomputed on each update from the last
 * added amount and its time stamp, so every method that changes points also resets
 * m_fLastAddedFeverPoint and m_fLastAddedFeverPointTime. The level only rises, except when points
 * reach zero and EndFever resets it to 0, or when SetFever assigns it. UpdateTime supplies
 * m_fCurrentTime, which is used for those stamps.
 */
using UnityEngine;

public class FeverSystem : MonoBehaviour
{
    public float[] oneAddPoint;
    public float[] feverTerm;
    public float[] decreaseGaugeInSecond;
    public float[] feverBonusScore;

    int m_iCurrentFever;
    float m_fCurrentFeverPoint;
    float m_fLastAddedFeverPointTime;
    float m_fLastAddedFeverPoint;
    /// <summary>
    /// Fraction added to every point gain. It and m_fMaxFeverTimeBonus only accumulate and are not
    /// reset by EndFever.
    /// </summary>
    float m_fFeverGaugeBonus;
    float m_fMaxFeverTimeBonus;
    float m_fCurrentTime;
    bool m_feverhold;
    bool m_finalFever;

    void Awake()
    {
        m_iCurrentFever = 0;
        m_fCurrentFeverPoint = 0.0f;
        m_fLastAddedFeverPointTime = 0.0f;
        m_fLastAddedFeverPoint = 0.0f;
        m_finalFever = false;
    }

    public void UpdateTime(float time)
    {
        // The drain runs before m_fCurrentTime advances; the new time is then used to stamp later
        // point changes.
        UpdateDecreaseGauge(time);
        m_fCurrentTime = time;
    }

    public void ClearFeverGauge()
    {
        EndFever();
    }

    void UpdateDecreaseGauge(float time)
    {
        // While held, the drain reference time and point follow the current update, so no time
        // passes between the reference and the update and the gauge stays where it is.
        if (m_feverhold == true)
        {
            m_fLastAddedFeverPointTime = time;
            m_fLastAddedFeverPoint = m_fCurrentFeverPoint;
        }

        // Example: 50 points added at time 10, with a rate of 5 per second, give 50 - 5 × 4 = 30
        // at time 14. The result never goes below zero.
        float passedSec = time - m_fLastAddedFeverPointTime;
        if (passedSec == 0.0f)
        {
            return;
        }

        float decreaseValue = decreaseGaugeInSecond[m_iCurrentFever] * passedSec;
        m_fCurrentFeverPoint = Mathf.Max(m_fLastAddedFeverPoint - decreaseValue, 0);
        if (m_fCurrentFeverPoint <= 0)
            EndFever();
    }

    /// <summary>
    /// Scans the thresholds from the top and returns the highest level whose threshold the point
    /// reaches; below every threshold it returns 0. With thresholds 0, 100 and 250, a value of 260
    /// gives 2.
    /// </summary>
    int PointToFever(float point)
    {
        int num = feverTerm.Length;
        for (int i = num - 1; i >= 0; --i)
        {
            if (point >= feverTerm[i])
            {
                return i;
            }
        }
        return 0;
    }

    void EndFever()
    {
        m_iCurrentFever = 0;
        m_fCurrentFeverPoint = 0.0f;
        m_fLastAddedFeverPointTime = 0.0f;
        m_fLastAddedFeverPoint = 0.0f;
        m_finalFever = false;
    }

    float CurrentPointMax
    {
        get{
            return feverTerm[m_iCurrentFever];
        }
    }
    
    float FeverPointMax
    {
        get{
            return feverTerm[feverTerm.Length - 1];
        }
    }

    public void FinalFever()
    {
        m_fCurrentFeverPoint = MaxFeverGauge;
        m_iCurrentFever = MaxFever;
        m_fLastAddedFeverPoint = m_fCurrentFeverPoint;
        m_fLastAddedFeverPointTime = m_fCurrentTime;
        m_finalFever = true;
    }

    public void SetFever(int fever ,float point)
    {
        // The point is capped at the top threshold, but the level is taken as given and not
        // checked against the point.
        m_fCurrentFeverPoint = Mathf.Min(point, MaxFeverGauge);
        m_iCurrentFever = fever;
        m_fLastAddedFeverPoint = m_fCurrentFeverPoint;
        m_fLastAddedFeverPointTime = m_fCurrentTime;
    }

    public void AddFeverPoint(float point)
    {
        if (IsMaxFever)
            return;

        // Gains are scaled by 1 plus the bonus, so 10 points with a bonus of 0.5 add 15. The total
        // is then capped at the top level's threshold.
        point *= m_fFeverGaugeBonus + 1.0f;
        m_fCurrentFeverPoint = Mathf.Min(m_fCurrentFeverPoint + point, MaxFeverGauge);
        int newFever = PointToFever(m_fCurrentFeverPoint);
        if (newFever > m_iCurrentFever)
        {
            m_iCurrentFever = newFever;
            if (m_iCurrentFever == MaxFever)
            {
                // On reaching the top level, rate × bonus points are added past the cap, which
                // lengthens the top level by exactly m_fMaxFeverTimeBonus seconds of drain.
                // Example: a rate of 20 and a bonus of 3 add 60 points, giving 3 more seconds.
                m_fCurrentFeverPoint += decreaseGaugeInSecond[m_iCurrentFever] * m_fMaxFeverTimeBonus;
            }
        }
        m_fLastAddedFeverPoint = m_fCurrentFeverPoint;
        m_fLastAddedFeverPointTime = m_fCurrentTime;
    }

    public void AddFeverPoint()
    {
        AddFeverPoint(oneAddPoint[m_iCurrentFever]);
    }

    public void AddFeverPoints(int addCount)
    {
        AddFeverPoint(oneAddPoint[m_iCurrentFever] * addCount);
    }
    public void AddFeverPoints(int addCount, int fever)
    {
        AddFeverPoint(oneAddPoint[fever] * addCount);
    }

    public float GetScoreBonus(int fever)
    {
        return feverBonusScore[fever];
    }

    public void AddFeverGaugeBonus(float bonus)
    {
        m_fFeverGaugeBonus += bonus;
    }

    public void AddMaxFeverTimeUp(float time)
    {
        m_fMaxFeverTimeBonus += time;
    }

    public void SetFeverGageHold(bool hold)
    {
        m_feverhold = hold;
    }

    public int CurrentFever
    {
        get
        {
            return m_iCurrentFever;
        }
    }

    public float CurrentFeverPoint
    {
        get
        {
            return m_fCurrentFeverPoint;
        }
    }

    /// <summary>
    /// Share of the top threshold; it can exceed 1 after the top-level time bonus.
    /// </summary>
    public float FeverGauge
    {
        get
        {
            return m_fCurrentFeverPoint / FeverPointMax;
        }
    }

    /// <summary>
    /// Seconds left before the current points drain to zero at this level's rate.
    /// </summary>
    public float FeverRemainTime
    {
        get
        {
            return m_fCurrentFeverPoint / decreaseGaugeInSecond[CurrentFever];
        }
    }

    public float CurrentScoreBonus
    {
        get
        {
            return feverBonusScore[m_iCurrentFever];
        }
    }

    /// <summary>
    /// Highest level index, taken from the length of oneAddPoint.
    /// </summary>
    public int MaxFever
    {
        get
        {
            return oneAddPoint.Length - 1;
        }
    }

    public bool IsMaxFever
    {
        get
        {
            return CurrentFever == MaxFever;
        }
    }

    public float MaxFeverGauge
    {
        get
        {
            return feverTerm[MaxFever];
        }
    }

    public float FeverGaugeBonus
    {
        get
        {
            return m_fFeverGaugeBonus;
        }
    }

    public bool IsFinalFever
    {
        get
        {
            return m_finalFever;
        }
    }
}
