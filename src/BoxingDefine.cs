using UnityEngine;

/// <summary>
/// Boxing score constants. Like TennisDefine, each value is kept XORed with a key chosen once per
/// run and XORed again on read.
/// </summary>
public class BoxingDefine
{
	static int SCORE_ENCRYPT = Random.Range(10, 100);

	/// <summary>
	/// Combo bonus per combo count, 10 more for each step from 10 to 100; longer combos keep 100.
	/// </summary>
	static readonly int[] combo_score = new int[10] {
		10 ^ SCORE_ENCRYPT,
		20 ^ SCORE_ENCRYPT,
		30 ^ SCORE_ENCRYPT,
		40 ^ SCORE_ENCRYPT,
		50 ^ SCORE_ENCRYPT,
		60 ^ SCORE_ENCRYPT,
		70 ^ SCORE_ENCRYPT,
		80 ^ SCORE_ENCRYPT,
		90 ^ SCORE_ENCRYPT,
		100 ^ SCORE_ENCRYPT
	};

	static readonly int down_score			= 100 ^ SCORE_ENCRYPT;	// knock-out, before the quick KO bonus
	static readonly int one_punch_score		= 30 ^ SCORE_ENCRYPT;	// per point of the robot's health
	static readonly int fever_score			= 500 ^ SCORE_ENCRYPT;	// flat score of a max fever knock-out
	static readonly int gentlemana_score	= 300 ^ SCORE_ENCRYPT;	// a woman left alone until she leaves
	static readonly int balloon_score		= 1000 ^ SCORE_ENCRYPT;

	public static float DOWN_SCORE { get { return down_score ^ SCORE_ENCRYPT; } }
	public static int ONE_PUNCH_SCORE { get { return one_punch_score ^ SCORE_ENCRYPT; } }
	public static float FEVER_SCORE { get { return fever_score ^ SCORE_ENCRYPT; } }
	public static float GENTLEMANA_SCORE { get { return gentlemana_score ^ SCORE_ENCRYPT; } }
	public static float BALLOON_SCORE { get { return balloon_score ^ SCORE_ENCRYPT; } }

	/// <summary>
	/// Combo 1 gives 10, combo 10 and above 100; combo 0 gives 10 too.
	/// </summary>
	public static int COMBO_SCORE(int _Index)
	{
		int index = Mathf.Clamp(_Index - 1, 0, combo_score.Length - 1);
		return combo_score[index] ^ SCORE_ENCRYPT;
	}
}
