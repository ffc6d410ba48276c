using UnityEngine;

/// <summary>
/// A runner of the relay. The player's runner (isChrSelect) speeds up by GetAcceletion with each
/// tap and loses as much each second between taps; in fever it runs in the fever state (which
/// scales its speed by the fever hit's speed). A rival keeps
/// pace with the player by OverTake. When the race ends every runner finishes and slows to a jog.
/// </summary>
public class AthleticRunRunner : AthleticRunCharacter
{
    private const float JogSpeed = 3.0f;

    public override void runInit()
    {
        ani = GetComponentInChildren<Animation>();
        trackpath = (AthleticRunTrackPath)FindObjectOfType(typeof(AthleticRunTrackPath));
        SetStartPos(startLine, side, RunSpeed);
        updateathlet = athleticRun_Ready;
    }

    protected override void runUpdate()
    {
        AthleticRunGameSystem system = AthleticRunGameSystem.Instance;
        if (system.IsPlaying)
        {
            if (isChrSelect)
            {
                RunByTap(system);
            }
            else
            {
                OverTake();
            }
        }
        else if (!system.IsReady)
        {
            if (athleticstate != athleticState.End) { updateathlet = athleticRun_End; }
            RunSpeed = Mathf.Lerp(RunSpeed, JogSpeed, Time.deltaTime);
        }
    }

    private void RunByTap(AthleticRunGameSystem system)
    {
        m_is_Accel = InputHelper.IsPressed;
        if (system.IsMaxFever && athleticstate != athleticState.Fever)
        {
            updateathlet = athleticRun_Fever;
        }
        if (m_is_Accel)
        {
            m_speedTarget = Mathf.Min(m_speedTarget + AthleticRunDefine.GetAcceletion(), AthleticRunDefine.GetMaxSpeed());
        }
        else
        {
            m_speedTarget = Mathf.Max(m_speedTarget - AthleticRunDefine.GetAcceletion() * Time.deltaTime, AthleticRunDefine.GetMinSpeed());
        }
        RunSpeed = Mathf.Lerp(RunSpeed, m_speedTarget, Time.deltaTime * 5.0f);
    }
}
