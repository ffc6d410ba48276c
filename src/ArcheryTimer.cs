using UnityEngine;

/// <summary>
/// The archery scene's frame time: Time.deltaTime held to at most MAX_DELTA_TIME, so a long frame
/// cannot jump the draw, the aim or an arrow through the target.
/// </summary>
public class ArcheryTimer : MonoBehaviour
{
	private const float MAX_DELTA_TIME = 1.0f / 20.0f;

	private static ArcheryTimer m_instance;

	public static ArcheryTimer Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = FindObjectOfType(typeof(ArcheryTimer)) as ArcheryTimer;
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
	}

	public float DeltaTime
	{
		get { return Mathf.Min(Time.deltaTime, MAX_DELTA_TIME); }
	}
}
