/*
 * Awards a Bonus score each time the player covers m_distance outside max fever.
 */
using UnityEngine;

public class BobsleighDistanceBonus : MonoBehaviour 
{
    public float m_distance = 0.0f;

    private float m_currentDistance = 0.0f;
    private float m_distanceBonus = 0.0f;

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        m_currentDistance += BobsleighGameSystem.Instance.Player.Speed * Time.deltaTime;
        // During fever the anchor follows the current distance, so no bonus builds up and counting
        // restarts when fever ends.
        if (BobsleighGameSystem.Instance.IsMaxFever) { m_distanceBonus = m_currentDistance; }

        // At most one bonus is awarded per frame, and any overshoot past m_distance is dropped
        // when the anchor moves.
        if (m_currentDistance - m_distanceBonus >= m_distance)
        {
            BobsleighGameSystem.Instance.Pass(BobsleighDefine.Score.Bonus);
            m_distanceBonus = m_currentDistance;
        }
    }
}
