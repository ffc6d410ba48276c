using UnityEngine;

/// <summary>
/// Quadratic Bezier curve through a start, a control point and an end.
/// </summary>
public class Bezier3
{
	private Vector3 m_start;
	private Vector3 m_control;
	private Vector3 m_end;

	public void Set(Vector3 start, Vector3 control, Vector3 end)
	{
		m_start = start;
		m_control = control;
		m_end = end;
	}

	/// <summary>
	/// The point at t, from the start at 0 to the end at 1.
	/// </summary>
	public Vector3 GetVec3(float t)
	{
		float u = 1.0f - t;
		return m_start * (u * u) + m_control * (2.0f * u * t) + m_end * (t * t);
	}
}
