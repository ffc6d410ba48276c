/*
 * Acts as the bobsleigh game's singleton hub on top of GameSystemBase, reached by other scripts
 * through Instance. It exposes the player, camera, rail manager, pattern and warnings, and routes
 * score events into the base scoring calls. It also tracks the game step that sets the speed cap
 * and forwards object requests to the pool. A tilt average is kept in PlayerPrefs: InitTiltAverage
 * loads and prepares the counters, SetTiltAverage adds samples, and SaveTiltAverage writes them
 * back.
 */
using UnityEngine;

public class BobsleighGameSystem : GameSystemBase 
{
    // インスペクタ表示変数
    public BobsleighRailManager m_railManager;
    public BobsleighObjectPool m_objectPool;
    public BobsleighPattern m_pattern;
    public BobsleighPlayer m_player;
    public BobsleighCamera m_gameCamera;
    public BobsleighWarning m_warnings;

    // 内部変数
    int m_prevGameStep = -1;

    // プロパティ
    public static BobsleighGameSystem Instance { get { return (BobsleighGameSystem)m_instance; } }
    public float FeverScore { get; set; }
    public bool DeployItemBox { get; set; }
    public int DeployCoin { get; set; }
    public int CurrentGameStep { get; set; }
    public int CurrentGameStepSpeed { get; set; }
    public int AvoidCount { get; set; }
    public bool ExcellentAvoid { get; set; }
    public bool IsMaxSpeed { get; set; }
    public float BombSize { get; set; }
    public float IgnoreCrashPercent { get; set; }
    public bool IsIgnoreCrash { get; set; }
    public bool IsTiltHigh { get; set; }
    public bool IsUseTiltAverage { get; set; }
    public float IsTiltSafetyZone { get; set; }
    public float IsTiltAverage { get; set; }
    public float TotalTiltDelta { get; set; }
    public float CurrentTiltDelta { get; set; }
    public int TotalTiltCount { get; set; }
    public int CurrentTiltCount { get; set; }
    public int PlayCount { get; set; }
    public bool IsUseGraph { get; set; }
    public BobsleighPlayer Player { get { return m_player; } }
    public BobsleighCamera GameCamera { get { return m_gameCamera; } }
    public BobsleighPattern Pattern { get { return m_pattern; } }
    public BobsleighRailManager railManager { get { return m_railManager; } }
    public BobsleighWarning Warnings { get { return m_warnings; } }
    /// <summary>
    /// Returns the front of the rail manager's list, or null when the list is empty. In that case
    /// CurrentRailType is None and CurrentProgress is 0.
    /// </summary>
    public BobsleighRail CurrentRail { get { return m_railManager.RailList.Count == 0 ? null : m_railManager.RailList.First.Value; } }
    public BobsleighDefine.RailType CurrentRailType { get { return (CurrentRail != null ? CurrentRail.m_railType : BobsleighDefine.RailType.None); } }
    public float CurrentProgress { get { return (CurrentRail != null ? CurrentRail.Catmull.IsPercent : 0.0f); } }
    public float Speed { get { return m_player.Speed; } }
    public float SpeedRatio { get { return Speed / MaxSpeed; } }
    public bool IsTutorial { get; set; }
    public bool IsTimeOver { get; set; }
    public bool IsReady { get { return CurrentGameState == GameBase.GameState.Ready; } }
    public bool IsManagerFinish { get { return m_railManager.IsFinish; } }
    /// <summary>
    /// True only when time is over, the rail manager has finished and the player has finished.
    /// </summary>
    public bool IsFinish { get { return IsTimeOver && IsManagerFinish && Player.IsFinish; } }
    public float MaxSpeed 
    { 
        get
        {
            // Fever overrides the step cap with 120 km/h. Otherwise CurrentGameStepSpeed is
            // clamped into maxSpeed's range; for example, 7 uses the last entry, 80.
            if( IsMaxFever )
            {
                return Misc.KMPHtoMPS(120.0f);
            }
            else
            {
                return Misc.KMPHtoMPS(BobsleighDefine.maxSpeed[Mathf.Clamp(CurrentGameStepSpeed, 0, BobsleighDefine.maxSpeed.Length - 1)]);
            }
        }
    }

    protected override void OnInit()
    {
        IsUseTiltAverage = false;
        IsUseGraph = true;
        IsTutorial = true;
        CurrentGameStep = 0;
        CurrentGameStepSpeed = 0;
        IgnoreCrashPercent = 0.0f;
        BombSize = 1.0f;

        if (IsEquipSkillValue(EquipmentSkillInfo.SkillType.MissPrevent))
        {
            IgnoreCrashPercent = GetEquipSkillValue(EquipmentSkillInfo.SkillType.MissPrevent);
        }
 
        IsTiltHigh = OptionManager.Instance.TiltType == OptionManager.OptionTiltType.High;
    }

    /// <summary>
    /// ゲームスコアを追加.
    /// </summary>
    public void Pass( BobsleighDefine.Score type ) 
    {
        float score = BobsleighDefine.GetScore(type);
        // FeverScore sums fever-time points scaled by TotalScoreBonus and drops to 0 on any
        // scoring event outside max fever.
        if (IsMaxFever) 
        {
            FeverScore += score * TotalScoreBonus;
        }
        else
        {
            FeverScore = 0.0f;
        }

        switch (type)
        {
            case BobsleighDefine.Score.Bonus:
                SettingCombo();
                AddScore(score, 0.0f, false, false);
                break;
            
            case BobsleighDefine.Score.StarSilver:
            case BobsleighDefine.Score.StarGold:
            case BobsleighDefine.Score.StarRainbow:
                SettingCombo();
                AddScore(score, 0.0f, false, !IsMaxFever);
                break;

            case BobsleighDefine.Score.Balloon:
                AddBalloonScore(BobsleighDefine.BalloonScore);
                break;

            // Avoid and AvoidHigh land here and also pass the combo bonus from ComboScore for the
            // current Combo.
            default:
                SettingCombo();
                AddScore(score, BobsleighDefine.ComboScore(Combo), true, false);
                break;

        }
    }

    public void HoldGameStep()
    {
        if (m_prevGameStep != CurrentGameStep)
        {
            // Steps back one, clamped to 0..nextStep. For example, after NextGameStep moves 2 to
            // 3, this returns it to 2; a second call does nothing because m_prevGameStep (2) now
            // equals CurrentGameStep.
            CurrentGameStep = Mathf.Clamp(CurrentGameStep - 1, 0, BobsleighDefine.nextStep);
        }
    }

    public void NextGameStep( int maxStep )
    {
        m_prevGameStep = CurrentGameStep;
        CurrentGameStep = Mathf.Clamp(CurrentGameStep + 1, 0, maxStep);
        // The speed step advances with the game step, but HoldGameStep never lowers it, so the two
        // can drift apart.
        CurrentGameStepSpeed = Mathf.Clamp(CurrentGameStepSpeed + 1, 0, maxStep);
    }

    public BobsleighRail GetRail( BobsleighDefine.RailType type )
    {
        // Each getter returns null when no pool is assigned.
        if (m_objectPool == null) { return null; }
        return m_objectPool.GetRail(type);
    }

    public BobsleighHurdle GetHurdle(BobsleighDefine.HurdleType type)
    {
        if (m_objectPool == null) { return null; }
        return m_objectPool.GetHurdle(type);
    }

    public BobsleighDecoration GetDecoration(BobsleighDefine.DecorationType type)
    {
        if (m_objectPool == null) { return null; }
        return m_objectPool.GetDecoration(type);
    }

    public ParticleSystem GetParticle(BobsleighDefine.ParticleType type)
    {
        if (m_objectPool == null) { return null; }
        return m_objectPool.GetParticle(type);
    }

    /// <summary>
    /// 停止時にコンボを0にする.
    /// </summary>
    public void ComboStop()
    {
        StopCombo();
    }

    public void InitTiltAverage()
    {
        PlayCount = PlayerPrefs.GetInt("BobsleghPlayCount");
        CurrentTiltCount = PlayerPrefs.GetInt("CurrentTiltCount");
        CurrentTiltDelta = PlayerPrefs.GetFloat("CurrentTiltDelta");
        TotalTiltCount = PlayerPrefs.GetInt("TotalTiltCount");
        TotalTiltDelta = PlayerPrefs.GetFloat("TotalTiltDelta");

        // プレイ3回目の時
        if (PlayCount >= 3)
        {
            // Removes the session counts last written by SaveTiltAverage from the totals before a
            // new session adds its own.
            TotalTiltCount -= CurrentTiltCount;
            TotalTiltDelta -= CurrentTiltDelta;
        }

        CurrentTiltCount = 0;
        CurrentTiltDelta = 0.0f;

        CalculationSafetyZone();
    }

    public void SetTiltAverage(float value)
    {
        TotalTiltCount++;
        CurrentTiltCount++;
        // Both sums are rounded to two decimals after each sample; for example, 0.123 + 0.456
        // gives 0.58.
        TotalTiltDelta = RoundFloat(TotalTiltDelta + value);
        CurrentTiltDelta = RoundFloat(CurrentTiltDelta + value);
    }

    public void SaveTiltAverage()
    {
        PlayerPrefs.SetInt("TotalTiltCount", TotalTiltCount);
        PlayerPrefs.SetFloat("TotalTiltDelta", TotalTiltDelta);
        // Session counts are written only when PlayCount is 0 or 3. With PlayCount capped at 3
        // below, the first play and every play from the fourth on store them, while the second and
        // third leave the first play's values in place.
        if (PlayCount % 3 == 0)
        {
            PlayerPrefs.SetInt("CurrentTiltCount", CurrentTiltCount);
            PlayerPrefs.SetFloat("CurrentTiltDelta", CurrentTiltDelta);
        }
        PlayCount = Mathf.Clamp(PlayCount + 1, 0, 3);
        PlayerPrefs.SetInt("BobsleghPlayCount", PlayCount);
        PlayerPrefs.Save();
    }

    public void ResetTiltAverage()
    {
        PlayCount = 0;
        TotalTiltCount = 0;
        CurrentTiltCount = 0;
        TotalTiltDelta = 0.0f;
        CurrentTiltDelta = 0.0f;
        IsTiltAverage = 0.0f;
        IsTiltSafetyZone = 0.0f;
        PlayerPrefs.SetInt("TotalTiltCount", TotalTiltCount);
        PlayerPrefs.SetFloat("TotalTiltDelta", TotalTiltDelta);
        PlayerPrefs.SetInt("CurrentTiltCount", CurrentTiltCount);
        PlayerPrefs.SetFloat("CurrentTiltDelta", CurrentTiltDelta);
        PlayerPrefs.SetInt("BobsleghPlayCount", PlayCount);
        PlayerPrefs.Save();
    }

    private float RoundFloat(float value)
    {
        // Rounds to two decimals, so 0.126 becomes 0.13; NaN becomes 0.
        var ret = Mathf.Round(value * 100.0f) / 100.0f;
        if (float.IsNaN(ret)) { ret = 0.0f; }
        return ret;
    }

    private void CalculationSafetyZone()
    {
        // With no samples, 0/0 is NaN and RoundFloat turns it into 0. The safety zone is the
        // average held within 0 to 0.1.
        IsTiltAverage = RoundFloat(TotalTiltDelta / TotalTiltCount);
        IsTiltSafetyZone = IsTiltAverage;
        IsTiltSafetyZone = Mathf.Clamp(IsTiltSafetyZone, 0.0f, 0.1f);
    }
}
