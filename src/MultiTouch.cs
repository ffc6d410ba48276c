/*
 * Reads the current touch positions as screen pixels, as fractions of the screen size, or as their
 * average. MultiTouchPos is the base reading, and every other getter calls it again, so each
 * access reads Input afresh. Both static lists are cleared and refilled on each get, and callers
 * get copies through ToArray.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiTouch : InputHelper
{
    public static List<Vector3> touchList = new List<Vector3>();
    public static List<Vector3> touchList01 = new List<Vector3>();

    static public Vector3[] MultiTouchPos
    {
        get 
        {
            touchList.Clear();
            if (IsPress)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    touchList.Add(Input.touches[i].position);
                }
            }
            else
            {
                // When not pressed, the result holds one zero vector instead of being empty, so
                // both averages then come out as zero through their loops.
                touchList.Add(Vector3.zero);
            }

            return touchList.ToArray();
        }
    }

    static public Vector3[] MultiTouchPos01
    {
        get
        {
            touchList01.Clear();
            Vector3[] locals = MultiTouchPos;
            for (int i = 0; i < locals.Length; i++)
            {
                Vector3 pos = locals[i];
                // Dividing by the screen size normalises the position: on a 1920x1080 screen, a
                // touch at (960, 540) becomes (0.5, 0.5).
                pos.x /= Screen.width;
                pos.y /= Screen.height;
                touchList01.Add(pos);
            }

            return touchList01.ToArray();
        }
    }

    static public Vector3 MultiTouchPosAverage
    {
        get
        {
            Vector3[] localPosition = MultiTouchPos;
            // This check only matters when pressed with no touches, since the not-pressed path
            // returns one entry.
            if (localPosition.Length == 0)
                return Vector3.zero;

            Vector3 pos = Vector3.zero;
            for (int i = 0; i < localPosition.Length; i++)
            {
                pos += localPosition[i];
            }

            pos /= localPosition.Length;
            return pos;

        }
    }

    static public Vector3 MultiTouchPos01Average
    {
        get
        {
            Vector3[] globelPosition = MultiTouchPos01;
            if (globelPosition.Length == 0)
                return Vector3.zero;

            Vector3 pos = Vector3.zero;
            for (int i = 0; i < globelPosition.Length; i++)
            {
                pos += globelPosition[i];
            }

            pos /= globelPosition.Length;
            return pos;
        }
    }
}
