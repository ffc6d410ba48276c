using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the track ahead of the sled: it keeps BobsleighDefine.showRailCount rails, the first being
/// the one the sled is on. Each new rail takes its type from the pattern and gets four rows of
/// hurdles from it, one every RowSpacing metres. After time over the next rail is the last one: it
/// carries the finish gate and no hurdles, and no rail follows it.
/// </summary>
public class BobsleighRailManager : MonoBehaviour
{
    private const float RowSpacing = 5.0f;
    private const int RowCount = 4;
    // The sled starts on clear track.
    private const int EmptyRailCount = 2;

    private LinkedList<BobsleighRail> m_railList = new LinkedList<BobsleighRail>();
    private BobsleighRail m_lastRail;
    private Vector3 m_endPosition;
    private Quaternion m_endRotation;

    public LinkedList<BobsleighRail> RailList { get { return m_railList; } }
    /// <summary>
    /// True from the moment the finish rail is laid until extra time (which clears time over).
    /// </summary>
    public bool IsFinish { get { return m_lastRail != null && BobsleighGameSystem.Instance.IsTimeOver; } }

    void Start()
    {
        m_endPosition = transform.position;
        m_endRotation = transform.rotation;
        for (int i = 0; i < BobsleighDefine.showRailCount; i++)
        {
            AddRail(i < EmptyRailCount);
        }
    }

    /// <summary>
    /// The sled has left the first rail: it goes back to the pool and the track is filled up again.
    /// False when the sled is on the finish rail, which has no rail after it.
    /// </summary>
    public bool NextRail()
    {
        if (m_railList.Count <= 1)
        {
            if (IsFinish) { return false; }
            AddRail(false);
        }
        BobsleighRail passed = m_railList.First.Value;
        m_railList.RemoveFirst();
        passed.Remove();

        while (!IsFinish && m_railList.Count < BobsleighDefine.showRailCount)
        {
            AddRail(false);
        }
        return true;
    }

    private void AddRail(bool isEmpty)
    {
        BobsleighGameSystem system = BobsleighGameSystem.Instance;
        BobsleighDefine.RailType prevType = (m_railList.Count > 0) ? m_railList.Last.Value.m_railType : BobsleighDefine.RailType.None;
        bool isLast = system.IsTimeOver;
        BobsleighDefine.RailType type = isLast ? BobsleighDefine.RailType.Rail_S_Center : system.Pattern.getRail();

        BobsleighRail rail = system.GetRail(type);
        rail.Deploy(m_endPosition, m_endRotation);
        m_endPosition = rail.EndPosition;
        m_endRotation = rail.EndRotation;
        m_railList.AddLast(rail);

        float edge = BobsleighRail.SlotSide(BobsleighDefine.tileWidth - 1) + 4.0f;
        rail.AddDecoration(system.GetDecoration(BobsleighDefine.DecorationType.Tree), rail.Length * 0.5f, -edge);
        rail.AddDecoration(system.GetDecoration(BobsleighDefine.DecorationType.Tree), rail.Length * 0.5f, edge);

        if (isLast)
        {
            m_lastRail = rail;
            rail.AddDecoration(system.GetDecoration(BobsleighDefine.DecorationType.Rail_End), 0.0f, 0.0f);
            return;
        }
        m_lastRail = null;
        if (isEmpty) { return; }

        for (int row = 0; row < RowCount; row++)
        {
            // Each row is the time the sled takes to cover RowSpacing at the current top speed.
            BobsleighDefine.HurdleType[] deploy = system.Pattern.getDeploy(prevType, type, RowSpacing / Mathf.Max(system.MaxSpeed, 1.0f));
            if (deploy == null) { continue; }
            for (int slot = 0; slot < deploy.Length; slot++)
            {
                if (deploy[slot] != BobsleighDefine.HurdleType.None)
                {
                    rail.AddHurdle(system.GetHurdle(deploy[slot]), (row + 0.5f) * RowSpacing, BobsleighRail.SlotSide(slot));
                }
            }
        }
    }
}
