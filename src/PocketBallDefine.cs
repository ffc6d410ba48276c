using UnityEngine;

/// <summary>
/// Pocket ball constants that the shared balloon reads: how long a balloon stays up unhit.
/// </summary>
public class PocketBallDefine
{
	public static float BALLOON_SHOW_TIME { get { return 5.0f; } }
}
