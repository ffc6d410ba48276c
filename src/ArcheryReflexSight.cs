/*
 * Draws a red line through the points added during a frame, then clears them in LateUpdate. The
 * list is static, so points from every instance are pooled and drawn by whichever instance's
 * LateUpdate runs first; the others then draw no vertices.
 */
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------------------------------------------------
//---------------------------------------------------------------------------------
public class ArcheryReflexSight : MonoBehaviour     
{
	public LineRenderer m_line;

	static List<Vector3> m_points = new List<Vector3>();
	
	void Awake()
	{
		m_line.SetWidth(0.01f, 0.01f);
		m_line.SetColors(Color.red * 0.75f, Color.red * 0.75f);
		m_line.SetVertexCount(2);
		m_line.renderer.material.SetColor("_Color", Color.red * 0.75f);
	}

	public void AddPoint(Vector3 point)
	{
		m_points.Add(point);
	}
	
	void LateUpdate()
	{		
		m_line.SetVertexCount(m_points.Count);
		for (int i = 0; i < m_points.Count; ++i)
		{
			m_line.SetPosition(i, m_points[i]);
		}

		m_points.Clear();
	}
}
