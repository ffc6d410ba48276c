/*
 * Drives a spinning background whose tint alpha fades in during max fever and fades out otherwise.
 * The fever flag is only re-read while playing, so outside play the fade keeps heading toward its
 * last state. The spin runs in every case.
 */
using UnityEngine;

public class BobsleighBackground : MonoBehaviour 
{
    private bool m_prevFever = false;
    private float m_alpha = 0.0f;
    private float m_angle = 0.0f;

    // Use this for initialization
    void Start () 
    {
        m_prevFever = BobsleighGameSystem.Instance.IsMaxFever;
    }

    // Update is called once per frame
    void Update () 
    {
        if (BobsleighGameSystem.Instance.IsPlaying)
        {
            // 各状態を更新
            if (m_prevFever != BobsleighGameSystem.Instance.IsMaxFever) { m_prevFever = BobsleighGameSystem.Instance.IsMaxFever; }
        }

        // フィーバーの光を更新
        if (m_prevFever)
        {
            // At 3 per second, a full fade from 0 to 1 takes about a third of a second.
            m_alpha += Time.deltaTime * 3.0f;
        }
        else
        {
            m_alpha -= Time.deltaTime * 3.0f;
        }

        m_alpha = Mathf.Clamp(m_alpha, 0.0f, 1.0f);
        renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, m_alpha));

        m_angle += Time.deltaTime * 3.0f;
        if (m_angle >= 360.0f) { m_angle -= 360.0f; }

        // The rotation is rebuilt each frame as a fixed -90 degree tilt about X, then the spin
        // about the tilted local Z, so no rotation drift builds up.
        transform.localRotation  = Quaternion.AngleAxis(-90.0f, Vector3.right);
        transform.localRotation *= Quaternion.AngleAxis(m_angle, Vector3.forward);
    }
}
