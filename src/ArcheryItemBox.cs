using UnityEngine;

/// <summary>
/// Item box that appears at one of the target's points and gives its item to an arrow passing
/// within radius of it.
/// </summary>
public class ArcheryItemBox : ItemBoxBase
{
	public ParticleSystem itemBoxEffect;
	public float radius = 0.5f;

	private Vector3[] m_points;

	public void SetUp(Vector3[] points)
	{
		m_points = points;
		_gameObject.SetActive(false);
	}

	/// <summary>
	/// An arrow's point on the target plane breaks the box when it passes within radius.
	/// </summary>
	public void Hit(Vector3 point)
	{
		if (!is_play() || Vector3.Distance(point, _position) > radius)
			return;

		DoItem();
		Stop();

		itemBoxEffect.transform.position = _position;
		itemBoxEffect.Play();
	}

	protected override void OnPlay()
	{
		_position = m_points[Random.Range(0, m_points.Length)];

		_gameObject.SetActive(true);
	}

	protected override void OnStop()
	{
		_gameObject.SetActive(false);
	}
}
