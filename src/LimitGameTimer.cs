using UnityEngine;
using System;
using DaltaRio;

/// <summary>
/// Measures play time from TimeHelper.time and leaves paused spans out of the total. A paused state
/// is marked by a non-zero m_fPauseStartTime.
/// </summary>
public class LimitGameTimer
{
    bool m_isPlay;
    string m_limitTime;

    float m_fPlayStartTime; //플레이 시작 시간
    float m_fPauseStartTime; //일시정지 시작 시간
    float m_fLastStopTime; //같은아이템을 재사용하는경우 마지막 Stop한 시간을 가지고있음

    /// <summary>
    /// The limit is stored XOR-encoded as a text string and decoded on every read.
    /// </summary>
    uint timekey = 88;

    /// <summary>
    /// LimitTime setter
    /// </summary>
    public void SetLimitTime(float fLimitTime)
    {
        LimitTime = fLimitTime;
    }

    /// <summary>
    /// 실행
    /// </summary>
    public void Play()
    {
        m_isPlay = true;
        m_fPlayStartTime = TimeHelper.time;
        m_fPauseStartTime = 0f; //초기화
        m_fLastStopTime = 0f;
    }

    /// <summary>
    /// 리셋
    /// </summary>
    public void Stop()
    {
        // Elapsed time is saved before m_isPlay is cleared, so CurrentTime keeps reporting it
        // after Stop.
        m_fLastStopTime = CurrentTime;
        m_isPlay = false;
        m_fPlayStartTime = 0f;
        m_fPauseStartTime = 0f;
    }

    /// <summary>
    /// 일시정지
    /// </summary>
    public void Pause()
    {
        if (!IsPlaying || IsPause)
        {
            //실행되지 않은 상태이거나 이미 일시정지중
            return;
        }

        //일시정지 시작하려는 시간
        m_fPauseStartTime = TimeHelper.time;
    }

    /// <summary>
    /// 일시정지에서 풀기
    /// </summary>
    public void Resume()
    {
        if (!IsPause)
        {
            //일시정지중이 아님
            return;
        }

        //일시정지한 시간이 존재하지않기 때문에 진행도에 일시정지한 시간만큼 추가해준다.
        m_fPlayStartTime += TimeHelper.DurationTime(m_fPauseStartTime);
        m_fPauseStartTime = 0f; //해제
    }

    /// <summary>
    /// 게임 진행시간에 시간을 추가
    /// </summary>
    public void AddLimitTime(float time)
    {
        // Adding time is ignored while the limit is 0 (no limit).
        if(LimitTime > 0f)
        {
            float temp = LimitTime;
            temp += time;
            LimitTime = temp;
        }
    }

    /// <summary>
    /// 플레이 경과시간
    /// </summary>
    public float CurrentTime
    {
        get
        {
            if(IsPause)
            {
                //이미 일시정지까지 진행된 시간
                return m_fPauseStartTime - m_fPlayStartTime;
            }
            else if(!IsPlaying)
            {
                //이미 시작하지 않은경우를 위해
                return m_fLastStopTime;
            }
            
            return Mathf.Max(TimeHelper.DurationTime(m_fPlayStartTime), 0f);
        }
    }

    /// <summary>
    /// 최대 시간
    /// </summary>
    public float LimitTime
    {
        get
        {
            // Reading the limit before any SetLimitTime decodes a null string, and the result
            // depends on Utility.XOR_EncryptDecrypt.
            return (float)Convert.ToDouble(Utility.XOR_EncryptDecrypt(m_limitTime, timekey));
        }
        private set
        {
            m_limitTime = Utility.XOR_EncryptDecrypt(Convert.ToString(value), timekey);
        }
    }

    /// <summary>
    /// 최대시간 -  진행시간
    /// </summary>
    public float RemainTime
    {
        get
        {
            return Mathf.Max(LimitTime - CurrentTime, 0f);
        }
    }

    /// <summary>
    /// 진행중
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return m_isPlay;
        }
    }

    /// <summary>
    /// 일시정지
    /// </summary>
    public bool IsPause
    {
        get
        {
            // A pause left over from before is ignored once play has stopped.
            return IsPlaying && m_fPauseStartTime > 0f;
        }
    }
}
