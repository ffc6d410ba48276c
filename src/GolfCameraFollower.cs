using UnityEngine;

/// <summary>
/// On the golf main camera: while it has a target it keeps behind it at distance and height,
/// easing its look from the point given to set_target_smooth onto the target.
/// </summary>
public class GolfCameraFollower : MonoBehaviourObject
{
	public Transform target;
	public float distance = 145.0f;
	public float height = 35.0f;
	public float damping = 3.0f;

	private Vector3 m_lookPoint;

	public void set_target_smooth(Vector3 position)
	{
		m_lookPoint = position;
	}

	void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 back = _position - target.position;
		back.y = 0.0f;
		back.Normalize();

		float t = Mathf.Clamp01(Time.deltaTime * damping);
		_position = Vector3.Lerp(_position, target.position + back * distance + Vector3.up * height, t);
		m_lookPoint = Vector3.Lerp(m_lookPoint, target.position, t);
		_transform.LookAt(m_lookPoint);
	}
}
