using UnityEngine;

/// <summary>
/// A message shown in the middle of the screen for ShowTime seconds: how the fever hit was timed.
/// </summary>
public class AthleticRunMasseText : MonoBehaviour
{
    public enum SuccessType
    {
        JUST,
        LATE,
    }

    private const float ShowTime = 1.0f;

    public UILabel centerLabel;

    private float m_showTime;

    void Start()
    {
        centerLabel.gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_showTime > 0.0f)
        {
            m_showTime -= Time.deltaTime;
            if (m_showTime <= 0.0f) { centerLabel.gameObject.SetActive(false); }
        }
    }

    public void CenterSuccess(SuccessType type)
    {
        centerLabel.text = type.ToString();
        centerLabel.gameObject.SetActive(true);
        m_showTime = ShowTime;
    }
}
