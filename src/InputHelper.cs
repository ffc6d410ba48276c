using UnityEngine;

/// <summary>
/// One place to read the first finger (or the mouse) and the back key.
/// </summary>
public class InputHelper
{
	/// <summary>
	/// True while the finger is down.
	/// </summary>
	public static bool IsPress
	{
		get { return Input.GetMouseButton(0); }
	}

	/// <summary>
	/// True only in the frame the finger went down.
	/// </summary>
	public static bool IsPressed
	{
		get { return Input.GetMouseButtonDown(0); }
	}

	public static bool IsPressedBackButton
	{
		get { return Input.GetKeyDown(KeyCode.Escape); }
	}

	/// <summary>
	/// The first touch's screen position, else the mouse's.
	/// </summary>
	public static Vector3 TouchPos
	{
		get
		{
			if (Input.touchCount > 0) return Input.touches[0].position;
			return Input.mousePosition;
		}
	}
}
