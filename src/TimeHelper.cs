using UnityEngine;

/// <summary>
/// The game's clock. time runs on while the game is paused, so timers that keep their own pause
/// marks (LimitGameTimer) can add the paused span back; Pause stops the scaled game time.
/// </summary>
public class TimeHelper
{
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}

	public static float realtimeSinceStartup
	{
		get { return Time.realtimeSinceStartup; }
	}

	public static float timeScale
	{
		get { return Time.timeScale; }
	}

	/// <summary>
	/// Seconds from startTime until now.
	/// </summary>
	public static float DurationTime(float startTime)
	{
		return time - startTime;
	}

	public static void Pause()
	{
		Time.timeScale = 0f;
	}

	public static void Resume()
	{
		Time.timeScale = 1f;
	}

	public static void Reset()
	{
		Time.timeScale = 1f;
	}
}
