/*
 * Pops the balloon once when a "ball" enters its trigger, plays its burst effect and sounds, and
 * credits the balloon score to the main game.
 */
using UnityEngine;

public class TennisBallon : BalloonBase
{
    public TennisMainGame m_MainSys;
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ball") && m_Collision == false)
        {
            // Set first, so later trigger hits on the hidden balloon add no second score.
            m_Collision = true;

            Hide();
            m_Particle.transform.position = _position;
            m_Particle.Play();

            AudioManager.Instance.PlayAudioClip(m_BombSound);
            AudioManager.Instance.PlayAudioClip(m_BonusVoiceSound);

            m_MainSys.add_BalloonScore(TennisDefine.BALLOON_SCORE);
        }
    }
}
