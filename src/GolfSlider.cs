using UnityEngine;

/// <summary>
/// Golf's shot gauge: a marker sweeps from end to end (-1 to 1) until stopped. On the tee, Value is
/// 0 in the middle band and 1 to 3 in the bands outward (negative on the left); on the green,
/// AccuracyGap is the marker over the sink band (narrower from farther), so under 1 either way sinks.
/// </summary>
public class GolfSlider : MonoBehaviourObject
{
	private static readonly float[] SHOT_BAND = new float[3] { 0.15f, 0.4f, 0.7f };

	public UISlider slider;

	private float m_marker = -1.0f;
	private float m_direction = 1.0f;
	private float m_speed = 1.0f;
	private float m_band = 0.3f;
	private bool m_stop;

	public bool Stop
	{
		set { m_stop = value; }
	}

	public int Value
	{
		get
		{
			float gap = Mathf.Abs(m_marker);
			int band = SHOT_BAND.Length;
			for (int i = 0; i < SHOT_BAND.Length; ++i)
			{
				if (gap < SHOT_BAND[i])
				{
					band = i;
					break;
				}
			}
			return m_marker < 0.0f ? -band : band;
		}
	}

	public float AccuracyGap()
	{
		return Mathf.Clamp(m_marker / m_band, -2.0f, 2.0f);
	}

	public void Reset()
	{
		m_marker = -1.0f;
		m_direction = 1.0f;
		m_stop = false;
	}

	/// <summary>
	/// The tee gauge: the marker is faster at higher levels.
	/// </summary>
	public void Reset(int level)
	{
		Reset();
		m_speed = 1.2f + level * 0.4f;
	}

	/// <summary>
	/// The putt gauge: faster at higher levels, its sink band narrower from farther.
	/// </summary>
	public void Setting(int level, float distance)
	{
		m_speed = 1.0f + level * 0.3f;
		m_band = Mathf.Clamp(0.3f - distance * 0.001f, 0.1f, 0.3f);
	}

	public void Show()
	{
		if (!_activeSelf)
			SetActive(true);
	}

	/// <summary>
	/// The tee gauge, shown each frame the ball waits on the tee: it sweeps again after a pause.
	/// </summary>
	public void Show(int level)
	{
		m_speed = 1.2f + level * 0.4f;
		m_stop = false;
		Show();
	}

	public void Hide()
	{
		if (_activeSelf)
			SetActive(false);
	}

	void Update()
	{
		if (m_stop)
			return;

		m_marker += m_direction * m_speed * Time.deltaTime;
		if (m_marker > 1.0f || m_marker < -1.0f)
		{
			m_marker = Mathf.Clamp(m_marker, -1.0f, 1.0f);
			m_direction = -m_direction;
		}

		if (slider != null)
			slider.sliderValue = (m_marker + 1.0f) * 0.5f;
	}
}
