/*
 * Shared constants, state and score enums, and static helpers for score values and speed limits;
 * the speeds come from Misc's unit conversions.
 */
using UnityEngine;

public class AthleticRunDefine {
	
    public static readonly float[] testScore = {500000, 400000, 300000, 200000, 100000};

    public const float  startLine = 18;
	
	/// <summary>
	/// AthleticRunCharacter treats any curve value from the track path at or above this as a curve.
	/// </summary>
	public const float  curveStartPosition = 0.4f;
	
    /// <summary>
    /// Compared with delays that grow at 0.5 per second, so reaching 2.5 takes 5 seconds.
    /// </summary>
    public const float  RivalOverTakeDelay = 2.5f;
    
    private const int _Score_Lock = 256;
    private const int _Score_Perfect = 456;
    private const int _Score_Greate = 356;
    private const int _Score_Normal = 306;
    
    private const float startPos = 25f;
    private const int    acceleration = 306;
    private const int    deceleration = 304;
    private const int    MaxSpeed    = 356;
    private const int    MinSpeed    = 256;
    
	public enum RunState {
		Ready,
		Start,
		Play,
        Curve,
        Fever,
		Finish,
	}
    
    public enum ScoreType{
        Perfect,
        Greate,
        Normal,
    }
    
        public static float GetScore(AthleticRunDefine.ScoreType scoreType)
    {
        // Perfect gives 200, Greate gives 86, and Normal or any other value gives 0.
        switch(scoreType)
        {
            case ScoreType.Perfect:
                return 200;
            case ScoreType.Greate:
                return 86;
            case ScoreType.Normal:
                return 0;
            default:
                return 0f;
        }
    }

    public static float GetMaxSpeed() {
        // OverTake adds the current random speed to this to form the upper clamp of the shared
        // speed target.
        return Misc.KMPHtoMPS(100);
    }
    public static float GetMinSpeed() {
        return Misc.KMPHtoMPS(0);
    }
    public static float GetAcceletion() {
        return Misc.KMPHtoMPS(50);
    }

    public static float GetDeceletion() {
        return -Misc.MPStoKMPH(48);
    }

    
}
