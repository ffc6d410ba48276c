using UnityEngine;

/// <summary>
/// Shows a putted hole-in with its number of strokes for SHOW_TIME.
/// </summary>
public class GolfUIHoleIn : MonoBehaviourObject
{
	private const float SHOW_TIME = 1.5f;

	public UILabel label;

	private float m_timer;

	public void Show(int shotCount)
	{
		SetActive(true);
		label.text = Localization.instance.Get("GolfHoleIn", shotCount);
		_animation.Stop();
		_animation.Play();
		m_timer = SHOW_TIME;
	}

	void Update()
	{
		m_timer -= Time.deltaTime;
		if (m_timer <= 0.0f)
			SetActive(false);
	}
}
