using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The target face: ringCount rings of ringWidth around its centre, in the plane facing along its
/// forward axis. Points are the item box spots, evenly round the face at pointRadius.
/// </summary>
public class ArcheryTarget : MonoBehaviourObject
{
	public class Point
	{
		public Vector3 pos;
	}

	public int ringCount = 10;
	public float ringWidth = 0.12f;
	public int pointCount = 8;
	public float pointRadius = 1.6f;

	private List<Point> m_points = new List<Point>();

	public List<Point> Points
	{
		get { return m_points; }
	}

	void Awake()
	{
		Vector3 right = _rotation * Vector3.right;
		Vector3 up = _rotation * Vector3.up;

		for (int i = 0; i < pointCount; ++i)
		{
			float angle = Mathf.PI * 2.0f * i / pointCount;
			Point point = new Point();
			point.pos = _position + (right * Mathf.Cos(angle) + up * Mathf.Sin(angle)) * pointRadius;
			m_points.Add(point);
		}
	}

	/// <summary>
	/// Where the segment from-to passes through the target's plane, if it does.
	/// </summary>
	public bool Cross(Vector3 from, Vector3 to, out Vector3 point)
	{
		Vector3 normal = _rotation * Vector3.forward;
		float a = Vector3.Dot(from - _position, normal);
		float b = Vector3.Dot(to - _position, normal);

		point = to;
		if ((a > 0.0f && b > 0.0f) || (a < 0.0f && b < 0.0f) || a == b)
			return false;

		point = Vector3.Lerp(from, to, a / (a - b));
		return true;
	}

	/// <summary>
	/// Ring number of a point on the face: ringCount at the centre, 1 at the edge, 0 off the face.
	/// </summary>
	public int GetRing(Vector3 point)
	{
		int ring = ringCount - Mathf.FloorToInt(Vector3.Distance(point, _position) / ringWidth);
		return Mathf.Max(ring, 0);
	}
}
