/*
 * Draws a line through the world points registered with AddPoint during the frame, then clears
 * them, so points must be added again every frame to stay visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class BobsleighGuideLine : MonoBehaviour 
{
    public LineRenderer lineRenderer;

    /// <summary>
    /// The list is static and shared by all instances, so with several guide lines the first
    /// LateUpdate draws and clears it for all.
    /// </summary>
    private static List<Transform> m_points = new List<Transform>();

    private void Awake()
    {
        lineRenderer.SetWidth(0.1f, 0.1f);
        // Green, Red
        lineRenderer.SetColors(Color.green * 0.75f, Color.red * 0.75f);
        lineRenderer.SetVertexCount(2);
        lineRenderer.renderer.material.SetColor("_Color", Color.green * 0.75f);
    }

    public static void AddPoint(Transform point)
    {
        m_points.Add(point);
    }

    void LateUpdate()
    {
        lineRenderer.SetVertexCount(m_points.Count);
        for (var i = 0; i < m_points.Count; i++)
        {
            lineRenderer.SetPosition(i, m_points[i].position);
        }
        m_points.Clear();
    }
}
