using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the predicted flight of a shot: steps the launch under gravity until it meets a collider
/// of the given layer whose name holds stopName (any collider when it is empty), or until
/// maxDistance of path; the line shows for showTime.
/// </summary>
public class TrajectorySimulation : MonoBehaviour
{
	private const float STEP_TIME = 0.05f;
	private const int MAX_POINTS = 300;

	public LineRenderer lineRenderer;
	public Vector3 gravity = new Vector3(0.0f, -9.81f, 0.0f);
	public float showTime = 2.0f;

	private float m_timer;

	public void SetInfo(Vector3 position, Vector3 velocity, int layer, float maxDistance, string stopName)
	{
		List<Vector3> points = new List<Vector3>();
		points.Add(position);

		float distance = 0.0f;
		while (points.Count < MAX_POINTS && distance < maxDistance)
		{
			Vector3 step = velocity * STEP_TIME;
			velocity += gravity * STEP_TIME;

			Ray ray = new Ray();
			ray.origin = position;
			ray.direction = step;

			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, step.magnitude, 1 << layer) && (string.IsNullOrEmpty(stopName) || hit.collider.name.Contains(stopName)))
			{
				points.Add(hit.point);
				break;
			}

			position += step;
			distance += step.magnitude;
			points.Add(position);
		}

		lineRenderer.SetVertexCount(points.Count);
		for (int i = 0; i < points.Count; ++i)
			lineRenderer.SetPosition(i, points[i]);

		lineRenderer.enabled = true;
		m_timer = showTime;
	}

	void Update()
	{
		if (m_timer <= 0.0f)
			return;

		m_timer -= Time.deltaTime;
		if (m_timer <= 0.0f)
			lineRenderer.enabled = false;
	}
}
