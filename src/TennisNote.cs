/*
 * Grows a line sprite while the current ball travels between two marker transforms during play.
 */
using UnityEngine;

public class TennisNote : MonoBehaviourObject
{
    public UISprite sprite;
    public UISprite lineSprite;

    public ParticleSystem hitParticle;

    public TennisBall m_currentball;
    public Transform m_notestart;
    public Transform m_noteend;

    void Start()
    {
    }

    void Update()
    {
        // Unity's overloaded bool test also treats a destroyed ball as missing.
        if (!m_currentball || TennisGameSystem.Instance.CurrentGameState != GameBase.GameState.Play)
            return;

        // Only while the ball's z lies strictly between the end and start markers; outside it the
        // last scale remains.
        if (m_currentball._position.z < m_notestart.position.z)
        {
           if (m_currentball._position.z > m_noteend.position.z)
           {
                float cur_dist = Mathf.Abs(m_currentball._position.z);
                float start_dist = Mathf.Abs(m_notestart.position.z);
                float end_dist = Mathf.Abs(m_noteend.position.z);
                // Fraction of the way on |z|, times 0.7, so scale runs from 1.0 to 1.7: start 10,
                // end 2, ball 6 gives 0.5, then 0.35, so 1.35.
                float per = Mathf.Abs((cur_dist - start_dist) / (end_dist - start_dist)) * 0.7f;

                Vector3 scale = lineSprite.transform.localScale;
                scale.x = 1.0f + per;
                scale.y = 1.0f + per;
                scale.z = 1.0f + per;
                lineSprite.transform.localScale = scale;
            }
        }
    }
}
