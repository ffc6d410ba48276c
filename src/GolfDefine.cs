using UnityEngine;

/// <summary>
/// Golf constants. Scores are kept XORed with a key chosen per run, as in TennisDefine. Score
/// tables are indexed by level (0 to 3, raised by good tee shots) and by landing zone (0 inside
/// HOLE_BOARD_RADIUS[0] of the cup, up to 4 outside every board).
/// </summary>
public class GolfDefine
{
	public enum EGameState
	{
		NONE,
		SECOND_READE,
		SECOND_SHOOT,
		SECOND_FLY,
	}

	public enum ECaddyState
	{
		TEE_SHOT_WATCH,
		BALL_FOLLOW,
		PUTTING_WATCH,
		END_HOLE,
	}

	public enum ECaddyHoleInState
	{
		NONE,
		HOLE_IN,
		HOLE_OUT,
	}

	/// <summary>
	/// HAPPY comes first so a crowd figure's first SettingState(NORMAL) is not skipped.
	/// </summary>
	public enum EExtraState
	{
		HAPPY,
		HAPPY_ROTATION,
		NORMAL,
	}

	static int SCORE_ENCRYPT = Random.Range(10, 100);

	static readonly int[,] tee_shot_score = new int[4, 5] {
		{ 1500 ^ SCORE_ENCRYPT, 1000 ^ SCORE_ENCRYPT, 700 ^ SCORE_ENCRYPT, 400 ^ SCORE_ENCRYPT, 100 ^ SCORE_ENCRYPT },
		{ 1800 ^ SCORE_ENCRYPT, 1200 ^ SCORE_ENCRYPT, 850 ^ SCORE_ENCRYPT, 500 ^ SCORE_ENCRYPT, 120 ^ SCORE_ENCRYPT },
		{ 2100 ^ SCORE_ENCRYPT, 1400 ^ SCORE_ENCRYPT, 1000 ^ SCORE_ENCRYPT, 600 ^ SCORE_ENCRYPT, 140 ^ SCORE_ENCRYPT },
		{ 2400 ^ SCORE_ENCRYPT, 1600 ^ SCORE_ENCRYPT, 1150 ^ SCORE_ENCRYPT, 700 ^ SCORE_ENCRYPT, 160 ^ SCORE_ENCRYPT },
	};
	static readonly int[,] putting_score = new int[4, 5] {
		{ 500 ^ SCORE_ENCRYPT, 300 ^ SCORE_ENCRYPT, 200 ^ SCORE_ENCRYPT, 100 ^ SCORE_ENCRYPT, 50 ^ SCORE_ENCRYPT },
		{ 600 ^ SCORE_ENCRYPT, 360 ^ SCORE_ENCRYPT, 240 ^ SCORE_ENCRYPT, 120 ^ SCORE_ENCRYPT, 60 ^ SCORE_ENCRYPT },
		{ 700 ^ SCORE_ENCRYPT, 420 ^ SCORE_ENCRYPT, 280 ^ SCORE_ENCRYPT, 140 ^ SCORE_ENCRYPT, 70 ^ SCORE_ENCRYPT },
		{ 800 ^ SCORE_ENCRYPT, 480 ^ SCORE_ENCRYPT, 320 ^ SCORE_ENCRYPT, 160 ^ SCORE_ENCRYPT, 80 ^ SCORE_ENCRYPT },
	};
	static readonly int[] putting_hole_in_score = new int[4] { 2000 ^ SCORE_ENCRYPT, 2500 ^ SCORE_ENCRYPT, 3000 ^ SCORE_ENCRYPT, 3500 ^ SCORE_ENCRYPT };
	/// <summary>
	/// Bonus by putt count: index 0 is a hole-in on the first putt.
	/// </summary>
	static readonly int[] shot_count_hole_in_score = new int[5] { 3000 ^ SCORE_ENCRYPT, 2000 ^ SCORE_ENCRYPT, 1000 ^ SCORE_ENCRYPT, 500 ^ SCORE_ENCRYPT, 200 ^ SCORE_ENCRYPT };
	static int tee_shot_hole_in_score = 10000 ^ SCORE_ENCRYPT;
	static int balloon_score = 1000 ^ SCORE_ENCRYPT;

	public static int TEE_SHOT_HOLE_IN_SCORE = tee_shot_hole_in_score ^ SCORE_ENCRYPT;
	public static int BALLOON_SCORE = balloon_score ^ SCORE_ENCRYPT;

	/// <summary>
	/// Ground distance from the cup of each landing board; beyond the last is zone 4.
	/// </summary>
	public static readonly float[] HOLE_BOARD_RADIUS = new float[4] { 20.0f, 45.0f, 80.0f, 130.0f };

	/// <summary>
	/// Start delay of each balloon launch point (GolfBalloonManager.m_Outer, up to 7).
	/// </summary>
	public static readonly float[] BALLOON_SHOW_DELAY_TIME = new float[7] { 0.0f, 1.0f, 2.0f, 0.5f, 1.5f, 2.5f, 3.0f };

	/// <summary>
	/// Texture offset (x, y) of each GolfExtra.EExtraType: two frames side by side on a 4x4 sheet.
	/// </summary>
	public static readonly float[,] EXTRA_TYPE_OFFSET = new float[10, 2] {
		{ 0.0f, 0.75f }, { 0.5f, 0.75f },
		{ 0.0f, 0.5f }, { 0.5f, 0.5f },
		{ 0.0f, 0.25f }, { 0.5f, 0.25f },
		{ 0.0f, 0.0f }, { 0.5f, 0.0f },
		{ 0.0f, 0.75f }, { 0.5f, 0.75f },
	};

	public const string CADDY_ANIMATION_IDLE = "caddy_idle";
	public const string CADDY_ANIMATION_HIT = "caddy_hit";
	public const string CADDY_ANIMATION_LIKE = "caddy_like";

	public static int TEE_SHOT_SCORE(int _Level, int _Term) { return tee_shot_score[Mathf.Clamp(_Level, 0, 3), Mathf.Clamp(_Term, 0, 4)] ^ SCORE_ENCRYPT; }
	public static int PUTTING_SCORE(int _Level, int _Term) { return putting_score[Mathf.Clamp(_Level, 0, 3), Mathf.Clamp(_Term, 0, 4)] ^ SCORE_ENCRYPT; }
	public static int PUTTING_HOLE_IN_SCORE(int _Level) { return putting_hole_in_score[Mathf.Clamp(_Level, 0, 3)] ^ SCORE_ENCRYPT; }
	public static int SHOT_COUNT_HOLE_IN_SCORE(int _Index) { return shot_count_hole_in_score[Mathf.Clamp(_Index, 0, shot_count_hole_in_score.Length - 1)] ^ SCORE_ENCRYPT; }

	/// <summary>
	/// Cubic ease-out from start to end as value runs 0 to 1.
	/// </summary>
	public static float easeOutCubic(float start, float end, float value)
	{
		value--;
		end -= start;
		return end * (value * value * value + 1.0f) + start;
	}
}
