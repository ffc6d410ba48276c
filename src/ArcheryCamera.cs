using UnityEngine;

/// <summary>
/// The shooter's camera. It stays where it is and looks at the aim point, which is the target
/// centre moved by the aim offset on a plane square to the view; drawing the bow zooms it in.
/// </summary>
public class ArcheryCamera : MonoBehaviourObject
{
	public float zoomFieldOfView = 12.0f;
	/// <summary>
	/// Metres the aim moves on the target per unit of Move.
	/// </summary>
	public float moveScale = 1.0f;
	public float maxAimRange = 3.0f;

	private ArcheryTarget m_target;
	private Vector3 m_aim;
	private Vector3 m_right;
	private Vector3 m_up;
	private float m_fieldOfView = 60.0f;

	void Awake()
	{
		if (camera != null)
			m_fieldOfView = camera.fieldOfView;
	}

	/// <summary>
	/// The point on the target plane at the centre of the view.
	/// </summary>
	public Vector3 HitPoint
	{
		get
		{
			if (m_target == null)
				return _position + _rotation * Vector3.forward * 100.0f;

			return m_target._position + m_right * m_aim.x + m_up * m_aim.y;
		}
	}

	public void SetUp(ArcheryTarget target)
	{
		m_target = target;
		m_aim = Vector3.zero;

		Vector3 view = m_target._position - _position;
		view.Normalize();
		m_right = Vector3.Cross(Vector3.up, view).normalized;
		m_up = Vector3.Cross(view, m_right);

		_transform.LookAt(HitPoint);
	}

	/// <summary>
	/// Moves the aim with the drag, kept within maxAimRange of the target centre.
	/// </summary>
	public void Move(Vector3 move, float speed)
	{
		m_aim += move * (speed * moveScale);
		m_aim.z = 0.0f;

		if (m_aim.magnitude > maxAimRange)
			m_aim = m_aim.normalized * maxAimRange;
	}

	public void ZoomIn(float bending)
	{
		if (camera != null)
			camera.fieldOfView = Mathf.Lerp(m_fieldOfView, zoomFieldOfView, bending);
	}

	public void ZoomOut()
	{
		if (camera != null)
			camera.fieldOfView = m_fieldOfView;
	}

	void LateUpdate()
	{
		if (m_target != null)
			_transform.LookAt(HitPoint);
	}
}
