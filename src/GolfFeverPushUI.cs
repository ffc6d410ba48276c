using UnityEngine;

/// <summary>
/// Golf's max fever prompt to tap: its gauge fills as the waiting ball charges (0.45 a second up
/// to 4).
/// </summary>
public class GolfFeverPushUI : MonoBehaviourObject
{
	public UISprite gauge;

	private float m_charge;
	private bool m_stop;

	public bool Stop
	{
		set { m_stop = value; }
	}

	public void Reset()
	{
		m_charge = 0.0f;
		m_stop = false;
		gauge.fillAmount = 0.0f;
	}

	public void Show()
	{
		if (!_activeSelf)
			SetActive(true);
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

		m_charge = Mathf.Min(m_charge + Time.deltaTime * 0.45f, 4.0f);
		gauge.fillAmount = m_charge / 4.0f;
	}
}
