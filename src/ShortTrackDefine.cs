using UnityEngine;

/// <summary>
/// Short track tuning: speeds in metres per second (set in km/h), the track width, the game steps
/// and the scores.
/// </summary>
public class ShortTrackDefine
{
	/// <summary>
	/// The pooled hurdle kinds, numbered as ShortTrackSkater.SetHurdle indexes them (0 to 4).
	/// </summary>
	public enum HurdleType
	{
		None		= 0,
		Coin		= 2,
		ItemBox		= 3,
		Balloon		= 4,
	}

	/// <summary>
	/// How well a curve was held; each judgment changes the player's top speed once.
	/// </summary>
	public enum JudgmentType
	{
		None,
		Miss,
		Good,
		Perfact,
		Excellant,
	}

	public enum Score
	{
		TakeOut,	// the player passed a rival
		Crash,		// the player in fever knocked a rival over
	}

	public enum SkaterState
	{
		Ready,
		Start,
		Play,
		Crash,
		Finish,
	}

	/// <summary>
	/// Game time (s) at which the next step starts; the AI skaters get faster at each step.
	/// </summary>
	public static float[] stepTimeRange = new float[] { 15.0f, 30.0f, 45.0f, 60.0f };

	// AI target speed range (km/h) per step.
	static readonly float[] stepSpeedMin = new float[] { 22.0f, 25.0f, 28.0f, 31.0f };
	static readonly float[] stepSpeedMax = new float[] { 34.0f, 38.0f, 42.0f, 46.0f };

	/// <summary>
	/// Scores of the stand-in rivals when no friend ranks above the player, highest first; the
	/// friend skater starts at the last (lowest).
	/// </summary>
	public static int[] testScore = new int[] { 100000, 60000, 30000 };

	static readonly float[] score = new float[] { 1000.0f, 500.0f };	// TakeOut, Crash
	static readonly float[] comboScore = new float[] { 100.0f, 200.0f, 300.0f, 400.0f, 500.0f, 600.0f, 700.0f, 800.0f, 900.0f, 1000.0f };

	/// <summary>
	/// Speed added to the top speed by one tap (or one AI push).
	/// </summary>
	public static float GetAcceleration()
	{
		return Misc.KMPHtoMPS(2.0f);
	}

	/// <summary>
	/// Speed change per second while not pushing (negative); the player loses it five times as fast.
	/// </summary>
	public static float GetDeceleration()
	{
		return -Misc.KMPHtoMPS(1.2f);
	}

	public static float GetMinSpeed()
	{
		return Misc.KMPHtoMPS(20.0f);
	}

	public static float GetMaxSpeed()
	{
		return Misc.KMPHtoMPS(50.0f);
	}

	/// <summary>
	/// Divisor of speed² for the sideways drift on curves: at 50 km/h about 1.9 m/s outwards.
	/// </summary>
	public static float GetCentrifugalForce()
	{
		return 100.0f;
	}

	/// <summary>
	/// Width of the skating lanes outward from the inner line of the path.
	/// </summary>
	public static float GetTrackWidth()
	{
		return 10.0f;
	}

	/// <summary>
	/// A random AI target speed for the game step (clamped to the last step).
	/// </summary>
	public static float GetStepSpeedRange(int step)
	{
		step = Mathf.Clamp(step, 0, stepSpeedMin.Length - 1);
		return Misc.KMPHtoMPS(Random.Range(stepSpeedMin[step], stepSpeedMax[step]));
	}

	public static float GetScore(Score type)
	{
		return score[(int)type];
	}

	/// <summary>
	/// The bonus of a point scored with combo points before it: 100 for the first, 100 more for
	/// each, up to 1000 from the tenth.
	/// </summary>
	public static float GetComboScore(int combo)
	{
		return comboScore[Mathf.Clamp(combo, 0, comboScore.Length - 1)];
	}
}
