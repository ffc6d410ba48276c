using UnityEngine;

/// <summary>
/// The running track: an oval of two straights and two half-circle bends round this object's
/// position, run anticlockwise from the start of the first straight. GetPath turns a distance run
/// (laps wrap round) into a point on the inner line, the running direction, and how far into a
/// bend that point is: 1 in a bend, 0 on a straight, rising over blendLength metres before each
/// bend and falling over the same after it.
/// </summary>
public class AthleticRunTrackPath : MonoBehaviour
{
    public float straightLength = 84.39f;
    public float radius = 36.5f;
    public float blendLength = 10.0f;

    public void GetPath(float distance, ref Vector3 pivot, ref Quaternion rotation, ref float curve)
    {
        float bend = Mathf.PI * radius;
        float lap = (straightLength + bend) * 2.0f;
        float d = distance - Mathf.FloorToInt(distance / lap) * lap;
        float half = straightLength * 0.5f;

        // One half of the oval is a straight then a bend; the other half is the same turned round.
        bool isSecondHalf = d >= straightLength + bend;
        if (isSecondHalf) { d -= straightLength + bend; }

        Vector3 local;
        Vector3 forward;
        if (d < straightLength)
        {
            local = new Vector3(d - half, 0.0f, -radius);
            forward = Vector3.right;
            // Before the bend the value rises; after the previous bend it falls.
            curve = Mathf.Max(Mathf.Clamp01(1.0f - (straightLength - d) / blendLength), Mathf.Clamp01(1.0f - d / blendLength));
        }
        else
        {
            float angle = (d - straightLength) / radius;
            local = new Vector3(half + Mathf.Sin(angle) * radius, 0.0f, -Mathf.Cos(angle) * radius);
            forward = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
            curve = 1.0f;
        }
        if (isSecondHalf)
        {
            local = -local;
            forward = -forward;
        }

        pivot = transform.position + transform.rotation * local;
        rotation = transform.rotation * Quaternion.LookRotation(forward);
    }
}
