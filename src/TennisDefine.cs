/*
 * Holds the tennis scoring constants. Each is stored XORed with a key drawn once per run from 10
 * to 99, and XORed again on read, so callers get the plain value; with key 42, 30 is kept as 52,
 * and 52 ^ 42 gives 30 again.
 */
using UnityEngine;

public class TennisDefine : MonoBehaviour
{
	static int SCORE_ENCRYPT = Random.Range(10, 100);
    
    static readonly int[] combo_score = new int[10] {
        30 ^ SCORE_ENCRYPT,
        80 ^ SCORE_ENCRYPT,
        130 ^ SCORE_ENCRYPT,
        180 ^ SCORE_ENCRYPT,
        230 ^ SCORE_ENCRYPT,
        280 ^ SCORE_ENCRYPT,
        330 ^ SCORE_ENCRYPT,
        380 ^ SCORE_ENCRYPT,
        430 ^ SCORE_ENCRYPT,
        480 ^ SCORE_ENCRYPT
        };

    static readonly int[] level_score = new int[4] { 50 ^ SCORE_ENCRYPT, 100 ^ SCORE_ENCRYPT, 150 ^ SCORE_ENCRYPT, 200 ^ SCORE_ENCRYPT };
    static readonly int shot_score =      500 ^ SCORE_ENCRYPT;
    static readonly int fevershot_score = 500 ^ SCORE_ENCRYPT;
    static int balloon_score =            1000 ^ SCORE_ENCRYPT;
    static int balloon_show_time =        5 ^ SCORE_ENCRYPT;

    /// <summary>
    /// Static initializers run in text order, so the key exists here and these public fields hold
    /// the plain values 1000 and 5.
    /// </summary>
    public static int BALLOON_SCORE = balloon_score ^ SCORE_ENCRYPT;
    public static int BALLOON_SHOW_TIME = balloon_show_time ^ SCORE_ENCRYPT;

    public static int SHOT_SCORE() { return shot_score ^ SCORE_ENCRYPT; }
    public static int FEVERSHOT_SCORE() { return fevershot_score ^ SCORE_ENCRYPT; }
    /// <summary>
    /// An index past the end is clamped to the last entry, so COMBO_SCORE(12) returns 480.
    /// </summary>
    public static int COMBO_SCORE(int _Index) { return combo_score[Mathf.Min(_Index, combo_score.Length - 1)] ^ SCORE_ENCRYPT; }
    public static int GAMELEVEL_SCORE(int _Index) { return level_score[Mathf.Min(_Index, level_score.Length - 1)] ^ SCORE_ENCRYPT; }
}
