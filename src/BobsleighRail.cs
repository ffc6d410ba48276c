using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One piece of the bobsleigh track. Deploy lays the piece from a start pose: its shape comes from
/// its rail type (straight, side shift, or a turn), and Catmull holds the centre line through which
/// the sled runs. Hurdles and decorations placed on the piece go back to the pool with it.
/// </summary>
public class BobsleighRail : MonoBehaviourObject
{
    /// <summary>
    /// Catmull-Rom centre line through evenly spaced points. IsPercent is how far the sled has come
    /// along it, from 0 at the start to 1 at the end.
    /// </summary>
    public class CatmullRom
    {
        private Vector3[] m_points = new Vector3[0];

        public float IsPercent { get; set; }
        public float Length { get; private set; }

        public void SetPoints(Vector3[] points)
        {
            m_points = points;
            Length = 0.0f;
            Vector3 prev = GetPoint(0.0f);
            for (int i = 1; i <= 32; i++)
            {
                Vector3 p = GetPoint(i / 32.0f);
                Length += Vector3.Distance(prev, p);
                prev = p;
            }
        }

        public Vector3 GetPoint(float t)
        {
            int last = m_points.Length - 1;
            float f = Mathf.Clamp01(t) * last;
            int i = Mathf.Min(Mathf.FloorToInt(f), last - 1);
            float u = f - i;
            // The ends are mirrored so the line starts and stops along its first and last chords.
            Vector3 p0 = (i > 0) ? m_points[i - 1] : m_points[0] * 2.0f - m_points[1];
            Vector3 p1 = m_points[i];
            Vector3 p2 = m_points[i + 1];
            Vector3 p3 = (i + 2 <= last) ? m_points[i + 2] : m_points[last] * 2.0f - m_points[last - 1];
            return ((p1 * 2.0f) + (p2 - p0) * u + (p0 * 2.0f - p1 * 5.0f + p2 * 4.0f - p3) * (u * u) + (p1 * 3.0f - p0 - p2 * 3.0f + p3) * (u * u * u)) * 0.5f;
        }

        public Vector3 GetTangent(float t)
        {
            Vector3 d = GetPoint(Mathf.Min(t + 0.01f, 1.0f)) - GetPoint(Mathf.Max(t - 0.01f, 0.0f));
            return d.normalized;
        }
    }

    // Width of one of the BobsleighDefine.tileWidth slots across the track, in metres.
    public const float SlotWidth = 1.5f;
    private const float RailLength = 20.0f;
    private const int PointCount = 8;

    public BobsleighDefine.RailType m_railType;

    private CatmullRom m_catmull = new CatmullRom();
    private List<BobsleighHurdle> m_hurdles = new List<BobsleighHurdle>();
    private List<BobsleighDecoration> m_decorations = new List<BobsleighDecoration>();

    public CatmullRom Catmull { get { return m_catmull; } }
    public float Length { get { return m_catmull.Length; } }
    public List<BobsleighHurdle> Hurdles { get { return m_hurdles; } }
    public Vector3 EndPosition { get; private set; }
    public Quaternion EndRotation { get; private set; }

    /// <summary>
    /// Sideways offset of a slot from the centre line; slot 5 is the middle, higher slots are to the right.
    /// </summary>
    public static float SlotSide(int slot)
    {
        return (slot - (BobsleighDefine.tileWidth - 1) / 2) * SlotWidth;
    }

    /// <summary>
    /// Turn in degrees (negative is left) and sideways shift in metres of each piece. A corner of
    /// Begin, two Center_30 and End turns 90 degrees.
    /// </summary>
    private static void GetShape(BobsleighDefine.RailType type, out float turn, out float shift)
    {
        turn = 0.0f;
        shift = 0.0f;
        switch (type)
        {
            case BobsleighDefine.RailType.Rail_L_Begin:
            case BobsleighDefine.RailType.Rail_L_End: turn = -15.0f; break;
            case BobsleighDefine.RailType.Rail_R_Begin:
            case BobsleighDefine.RailType.Rail_R_End: turn = 15.0f; break;
            case BobsleighDefine.RailType.Rail_L_Center_30: turn = -30.0f; break;
            case BobsleighDefine.RailType.Rail_R_Center_30: turn = 30.0f; break;
            case BobsleighDefine.RailType.Rail_L_Center: turn = -45.0f; break;
            case BobsleighDefine.RailType.Rail_R_Center: turn = 45.0f; break;
            case BobsleighDefine.RailType.Rail_S_Begin: shift = -3.0f; break;
            case BobsleighDefine.RailType.Rail_S_End: shift = 3.0f; break;
        }
    }

    public void Deploy(Vector3 position, Quaternion rotation)
    {
        float turn, shift;
        GetShape(m_railType, out turn, out shift);

        Vector3[] points = new Vector3[PointCount + 1];
        Vector3 pos = position;
        float step = RailLength / (PointCount * 4);
        for (int i = 0; i <= PointCount; i++)
        {
            float s = (float)i / PointCount;
            Quaternion heading = rotation * Quaternion.AngleAxis(turn * s, Vector3.up);
            // The side shift eases in along an S: none at the start, all of it at the end.
            points[i] = pos + heading * Vector3.right * (shift * (1.0f - Mathf.Cos(s * Mathf.PI)) * 0.5f);
            for (int k = 0; k < 4 && i < PointCount; k++)
            {
                pos += rotation * Quaternion.AngleAxis(turn * (i * 4 + k + 0.5f) / (PointCount * 4), Vector3.up) * Vector3.forward * step;
            }
        }
        // Fresh holders, because a pooled copy made by Instantiate shares them with its original.
        m_catmull = new CatmullRom();
        m_catmull.SetPoints(points);
        m_hurdles = new List<BobsleighHurdle>();
        m_decorations = new List<BobsleighDecoration>();

        EndRotation = rotation * Quaternion.AngleAxis(turn, Vector3.up);
        EndPosition = points[PointCount];

        _transform.position = position;
        _transform.rotation = rotation;
        SetActive(true);
    }

    /// <summary>
    /// World pose at distance along the piece and offset side metres to the right of the centre line.
    /// </summary>
    public void GetPose(float distance, float side, out Vector3 position, out Quaternion rotation)
    {
        float t = (Length > 0.0f) ? distance / Length : 0.0f;
        Vector3 forward = m_catmull.GetTangent(t);
        rotation = Quaternion.LookRotation(forward);
        position = m_catmull.GetPoint(t) + rotation * Vector3.right * side;
    }

    public void AddHurdle(BobsleighHurdle hurdle, float distance, float side)
    {
        if (hurdle == null) { return; }
        Vector3 pos;
        Quaternion rot;
        GetPose(distance, side, out pos, out rot);
        hurdle.Deploy(_transform, pos, rot, distance, side);
        m_hurdles.Add(hurdle);
    }

    public void AddDecoration(BobsleighDecoration decoration, float distance, float side)
    {
        if (decoration == null) { return; }
        Vector3 pos;
        Quaternion rot;
        GetPose(distance, side, out pos, out rot);
        decoration.Deploy(_transform, _transform.InverseTransformPoint(pos), Quaternion.identity);
        m_decorations.Add(decoration);
    }

    public void Remove()
    {
        foreach (BobsleighHurdle hurdle in m_hurdles) { hurdle.Remove(); }
        foreach (BobsleighDecoration decoration in m_decorations) { decoration.Remove(); }
        m_hurdles.Clear();
        m_decorations.Clear();
        SetActive(false);
    }
}
