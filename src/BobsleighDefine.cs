/*
 * Holds tuning constants, enums and lookup helpers: score values, collision box sizes per hurdle
 * type, speed caps per game step and tilt sensitivity. Tables indexed by enum value rely on enum
 * order, so reordering HurdleType or these arrays changes which entry each type gets.
 */
using UnityEngine;

public class BobsleighDefine
{
    // レールの横幅
    public const int tileWidth = 11;

    public const int showRailCount = 4;

    // 次に出現するパターンまでの最短距離
    public const int nextStep = 3;

    public const int balloonShowTime = 29;
    public const int maxBalloonShow = 10;

    public const float sideMove = 0.1f;
    public const float moveRange = 27.0f;
    public const float smoothMove = 30.0f;
    public const float recoveryStrength = 2.0f;
    public const float cameraStandardFov = 60.0f;
    public const float cameraSpeedUpFov = 80.0f;

    private const int _score_enc = 0x0191;
    private const int _score_bonus = 0x0279;
    private const int _score_avoid = 0x016B;
    private const int _score_avoid_high = 0x0065;
    private const int _score_star_silver = 0x019B;
    private const int _score_star_gold = 0x01B2;
    private const int _score_star_rainbow = 0x01D7;
    private const int _score_balloon = 0x01F5;
    private static readonly int[] _score_combo = { 0x0159, 0x02B1, 0x0521, 0x07D1, 0x0641, 
													0x08F1, 0x0B61, 0x0D21, 0x0F91, 0x0E41};
    public static Vector2 playerCollision = new Vector2(4.0f, 1.5f);
    /// <summary>
    /// There is one entry per HurdleType, from MiniBomb (0) to Balloon (5), in enum order; None and
    /// Length have no entry.
    /// </summary>
    public static Vector2[] hurdleCollision = {
        new Vector2(1.0f, 1.0f), 
        new Vector2(3.0f, 3.0f), 
        new Vector2(3.0f, 3.0f), 
        new Vector2(3.0f, 3.0f), 
        new Vector2(1.5f, 1.5f), 
        new Vector2(3.0f, 3.0f) 
    };

    /// <summary>
    /// Out-of-range indexes are clamped to the first or last entry, so any combo count past the end
    /// gets the last value. The stored entry is XORed with _score_enc before it is returned.
    /// </summary>
    public static int ComboScore(int index) 
    {
        if (index < 0) { index = 0; }
        else if( index >= _score_combo.Length ) { index = _score_combo.Length - 1; }
        return _score_combo[index] ^ _score_enc; 
    }

    // 転倒時の減速割合
    public const float crashBreakValue = 0.7f;

    /// <summary>
    /// Indexed by game step through BobsleighGameSystem.MaxSpeed, with the step clamped to 0..3;
    /// for example, step 5 uses 80.
    /// </summary>
    public static float[] maxSpeed = { 30.0f, 45.0f, 60.0f, 80.0f };

    public static int BalloonScore
    {
        get
        {
            return 0x64;
        }
    }

    /// <summary>
    /// Balloon and any other unlisted type fall through to default and score 0.
    /// </summary>
    public static float GetScore(BobsleighDefine.Score type)
    {
        float score = 0.0f;
        switch (type)
        {
            case BobsleighDefine.Score.Bonus: score = 1000.0f; break;
            case BobsleighDefine.Score.StarSilver: score = 10.0f; break;
            case BobsleighDefine.Score.StarGold: score = 35.0f; break;
            case BobsleighDefine.Score.StarRainbow: score = 70.0f; break;
            case BobsleighDefine.Score.Avoid: score = 250.0f; break;
            case BobsleighDefine.Score.AvoidHigh: score = 500.0f; break;
            default: break;
        }
        return score;
    }

    /// <summary>
    /// Only Bomb and MiniBomb are scaled by BombSize; for example, BombSize 2 turns Bomb's 3x3 box
    /// into 6x6. The type must be one of the six with an entry, because None (-1) or Length would
    /// index outside hurdleCollision.
    /// </summary>
    public static Vector2 GetHurdleCollision(BobsleighDefine.HurdleType hurdleType)
    {
        float bombScale = 1.0f;
        switch (hurdleType)
        {
            case BobsleighDefine.HurdleType.Bomb:
            case BobsleighDefine.HurdleType.MiniBomb:
                bombScale = BobsleighGameSystem.Instance.BombSize;
                break;
        }

        return hurdleCollision[(int)hurdleType] * bombScale;
    }

    public static float[] tiltSensitivity = new float[] { 3.0f, 5.0f };

    /// <summary>
    /// Returns the second tiltSensitivity entry when isHigh is true, otherwise the first.
    /// </summary>
    public static float GetSencitivity(bool isHigh)
    {
        if (isHigh) { return tiltSensitivity[1]; }
        return tiltSensitivity[0];
    }

    public static float[] starSize = { 1.1f, 1.7f, 2.2f };

    // ハードルの種類
    public enum HurdleType
    {
        None = -1,

        MiniBomb,

        Bomb,
        Coin,

        // 特殊型
        ItemBox,
        Star,
        Balloon,

        // 終端
        Length
    }

    // レールの種類
    public enum RailType
    {
        None = -1,

        Rail_L_Begin,
        Rail_R_Begin,
        Rail_L_End,
        Rail_R_End,

        Rail_S_Begin,
        Rail_S_End,

        Rail_L_Center,
        Rail_R_Center,
        Rail_S_Center,
        Rail_L_Center_30,
        Rail_R_Center_30,
        Length
    }

    // ドライブモード一覧
    public enum DriveType
    {
        Normal      = 0,
        Accelerate  = 1,
        Decelerate  = 2,
        Breaking    = 3,
        Stop        = 4,            // 再生終了
    }

    // 特殊効果
    public enum DecorationType
    {
        None = -1,
        Tree = 0,
        SpeedLine,
        Rail_End,
        Length
    }

    public enum ParticleType
    {
        None = -1,
        StarGain = 0,
        BalloonGain,
        Length
    }

    public enum Score
    {
        Bonus = 0,
        StarSilver,
        StarGold,
        StarRainbow,
        Avoid,
        AvoidHigh,
        Balloon
    }
}
