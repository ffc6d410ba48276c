using UnityEngine;

/// <summary>
/// The bow, facing the aim point. The mounted arrow sits on the string, which is drawn back from
/// StartPosition toward MinDrawRange as the bow bends; a full draw shows the reflex sight line.
/// </summary>
public class ArcheryBow : MonoBehaviourObject
{
	/// <summary>
	/// Share value of a full draw; the player adds 15 a second, so a full draw takes 2/3 s.
	/// </summary>
	private const float FULL_DRAW_SHARE = 10.0f;

	public float drawLength = 0.6f;
	public ArcheryReflexSight reflexSight;

	private ArcheryArrow m_arrow;
	private float m_bending;
	private Vector3 m_hitPoint;

	public ArcheryArrow Arrow
	{
		get { return m_arrow; }
	}

	public bool IsArrow
	{
		get { return m_arrow != null; }
	}

	/// <summary>
	/// How far the bow is drawn, 0 to 1.
	/// </summary>
	public float Bending
	{
		get { return m_bending; }
	}

	public Vector3 HitPoint
	{
		set { m_hitPoint = value; }
	}

	/// <summary>
	/// The string's rest point.
	/// </summary>
	public Vector3 StartPosition
	{
		get { return _position; }
	}

	/// <summary>
	/// The string's point at full draw.
	/// </summary>
	public Vector3 MinDrawRange
	{
		get { return _position - (_rotation * Vector3.forward) * drawLength; }
	}

	public void MountArrow(ArcheryArrow arrow)
	{
		m_arrow = arrow;
		m_bending = 0.0f;
		m_arrow.Mount();
		PlaceArrow();
	}

	public void Holding()
	{
		m_bending = 0.0f;
	}

	/// <summary>
	/// Returns true once the bow is fully drawn.
	/// </summary>
	public bool Drawing(float shareValue)
	{
		m_bending = Mathf.Clamp01(shareValue / FULL_DRAW_SHARE);
		return m_bending >= 1.0f;
	}

	public void Shooting(Vector3 hitPoint, bool isFever)
	{
		if (m_arrow == null)
			return;

		PlaceArrow();
		m_arrow.Shoot(hitPoint, isFever);
		m_arrow = null;
		m_bending = 0.0f;
	}

	/// <summary>
	/// Runs after the player's Update has set the aim point for this frame.
	/// </summary>
	void LateUpdate()
	{
		Vector3 look = m_hitPoint - _position;
		if (look.magnitude > 0.001f)
			_rotation = Quaternion.LookRotation(look);

		PlaceArrow();

		if (reflexSight != null && m_arrow != null && m_bending >= 1.0f)
		{
			reflexSight.AddPoint(StartPosition);
			reflexSight.AddPoint(m_hitPoint);
		}
	}

	void PlaceArrow()
	{
		if (m_arrow == null)
			return;

		m_arrow._position = Vector3.Lerp(StartPosition, MinDrawRange, m_bending);
		m_arrow._rotation = _rotation;
	}
}
