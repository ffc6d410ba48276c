using UnityEngine;

/// <summary>
/// Radial blur image effect of the bobsleigh camera. The engine draws it; this keeps its strength,
/// which eases in above half the top speed and is full during fever.
/// </summary>
public class BobsleighRadialBlur : MonoBehaviour
{
    private float m_strength;

    void Update()
    {
        BobsleighGameSystem system = BobsleighGameSystem.Instance;
        float target = system.IsMaxFever ? 1.0f : Mathf.Clamp01((system.SpeedRatio - 0.5f) * 2.0f) * 0.5f;
        m_strength = Mathf.Lerp(m_strength, target, Time.deltaTime * 3.0f);
    }
}
