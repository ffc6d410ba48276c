/*
 * Game-wide state and rules for the clay-shooting mode, reached through the static Instance. It
 * turns elapsed time into a difficulty index and rolls target types and round sizes for that
 * index. It also scores hits and manages the bomb fire lock and miss protection. ClayFire reports
 * hits and misses here. The per-difficulty arrays are all indexed by Difficulty, so each needs an
 * entry for every index it can return.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClayGameSystem : GameSystemBase
{
  public float[] difficultyTimes;
  public int[] targetMaxCount;
  public float[] nextRoundDelayMin;
  public float[] nextRoundDelayMax;
  public float[] defaultTargetChance;
  public float[] doubleTargetChance;
  public float[] bombTargetChance;
  public float[] ballonTargetChance;
  public float[] endPositionSize01;
  public AudioClip fireLockAudioClip;
  public AudioClip[] fireLockVCAudioClips;
  public AudioClip quickShotAudioClip;
  public AudioClip[] BoomCreateAudioClip;
  public AudioClip[] CreateUFOVoice;
  public GameObject boomEffect;
  public GameObject collisionIgnore;
  public GameObject ComboScore;
  public List<AudioClip> listAudioClip;
  private int m_iMissDefenceCount;
  private int m_iLastShotLevel;
  private float m_fLastQuickShotBonus;
  private float m_fClayFireLockEndTime;
  private int m_BonusScore;
  private bool m_isBaseVoice;
  private bool m_isballons;

  public static ClayGameSystem Instance
  {
    get
    {
      // The cast succeeds only while the shared base instance is a ClayGameSystem.
      return (ClayGameSystem) GameSystemBase.m_instance;
    }
  }

  public void AddMissDefenceCount(int count)
  {
    this.m_iMissDefenceCount += count;
  }

  /// <summary>
  /// Every bomb hit stops the combo and shows the bomb effect. A stored miss-defence charge only
  /// spares the two-second lock and its sounds.
  /// </summary>
  public void FireLock()
  {
    this.StopCombo();
    this.boomEffect.SetActive(true);
    if (this.m_iMissDefenceCount > 0)
    {
      --this.m_iMissDefenceCount;
    }
    else
    {
      AudioManager.Instance.PlayAudioClip(this.fireLockAudioClip);
      this.m_fClayFireLockEndTime = this.CurrentTime + ClayDefine.fire_lock_time;
      // With no voice clips assigned, the method returns here after the lock is already set.
      if (this.fireLockVCAudioClips.Length <= 0)
        return;
      AudioManager.Instance.PlayAudioClip(this.fireLockVCAudioClips[Random.Range(0, this.fireLockVCAudioClips.Length)]);
    }
  }

  /// <summary>
  /// Rolls one number from 0 to 1 and tests it against the current difficulty's chances in order.
  /// </summary>
  public ClayDefine.TargetType MakeTargetType()
  {
    int difficulty = this.Difficulty;
    float num = Random.Range(0.0f, 1f);
    // With default 0.5, double 0.2 and balloon 0.1, a roll of 0.3 gives Default. A roll of 0.6
    // leaves 0.1, which is within 0.2, so it gives Double. A roll of 0.8 leaves 0.3, which passes
    // both the double and balloon tests, so it gives Bomb. The Balloon test uses the value reduced
    // only by the Default chance.
    return this.defaultTargetChance[difficulty] < num ? (this.doubleTargetChance[difficulty] < (num -= this.defaultTargetChance[difficulty]) ? (this.ballonTargetChance[difficulty] >= num ? ClayDefine.TargetType.Balloon : ClayDefine.TargetType.Bomb) : ClayDefine.TargetType.Double) : ClayDefine.TargetType.Default;
  }

  public void HitTarget(ClayDefine.TargetType type, float hitDelay, bool isClear)
  {
    if (type == ClayDefine.TargetType.Item)
      return;
    // Balloons add score through their own path, with no combo or quick-shot handling.
    if (type == ClayDefine.TargetType.Balloon)
    {
      this.m_isballons = true;
      float score = ClayDefine.GetScore(type, isClear);
      this.AddBalloonScore(score);
    }
    else
    {
      float num = ClayDefine.GetScore(type, isClear);
      // Bombs add no score; they only call FireLock.
      if (type == ClayDefine.TargetType.Bomb)
      {
        this.FireLock();
      }
      else
      {
        this.m_iLastShotLevel = ClayDefine.GetQuickShotLevel(hitDelay);
        this.m_fLastQuickShotBonus = ClayDefine.GetQuickShotBonus(hitDelay);
        // The combo bonus is read from the combo before SettingCombo runs for this hit.
        this.m_BonusScore = ClayDefine.GetTypeComboBonus(this.Combo);
        if (isClear)
        {
          if (this.m_fLastQuickShotBonus > 1f)
            AudioManager.Instance.PlayAudioClip(this.quickShotAudioClip);
        }
        else
        {
          // Only cleared hits keep the speed multiplier; other hits score at level 0 with
          // multiplier 1.
          this.m_iLastShotLevel = 0;
          this.m_fLastQuickShotBonus = 1f;
        }
        this.m_isballons = false;
        // A cleared Default target hit with a delay of 0.7 scores 100 × 1.3 = 130.
        float score = num * this.m_fLastQuickShotBonus;
        this.SettingCombo();
        this.AddScore(score, this.m_BonusScore, true, ClayDefine.GetFever(type));
      }
    }
  }

  public void MissTarget(ClayDefine.TargetType type, float liveTime)
  {
  }

  public void FailedFire()
  {
    // The MissPrevent skill value acts as a probability. At 0.25, about one miss in four during a
    // live combo keeps the combo and plays the collisionIgnore animation instead.
    if (this.Combo > 0 && Instance.IsEquipSkillValue(EquipmentSkillInfo.SkillType.MissPrevent) && Random.Range(0.0f, 1f) < Instance.GetEquipSkillValue(EquipmentSkillInfo.SkillType.MissPrevent))
    {
      if (!this.collisionIgnore.activeSelf)
        this.collisionIgnore.SetActive(true);
      this.collisionIgnore.animation.Play();
    }
    else
      this.StopCombo();
  }

  protected override void OnInit()
  {
    if (!this.IsSportItemMode)
      return;
    // Sport item mode starts with one forgiven bomb lock.
    this.AddMissDefenceCount(ClayDefine.sportitem_missdefence_count);
  }

  private float GetDifficultyEventTime(float time)
  {
    return Mathf.Max(time, 0.0f);
  }

  public int Difficulty
  {
    get
    {
      // Scans from the last threshold down and returns the highest index already reached. With
      // times 0, 30 and 60, at 45 seconds it returns 1. Negative thresholds count as 0, and an
      // empty array gives 0.
      for (int index = this.difficultyTimes.Length - 1; index >= 0; --index)
      {
        if (this.GetDifficultyEventTime(this.difficultyTimes[index]) <= this.CurrentTime)
          return index;
      }
      return 0;
    }
  }

  public void AudioCheck(AudioClip audioClip)
  {
    using (List<AudioClip>.Enumerator enumerator = this.listAudioClip.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AudioClip current = enumerator.Current;
        // While any listed clip is playing, the given clip is stopped before it is played below.
        if (AudioManager.Instance.IsPlaying(current))
          AudioManager.Instance.StopAudioClip(audioClip);
      }
    }
    AudioManager.Instance.PlayAudioClip(audioClip);
  }

  public int LastShotLevel
  {
    get
    {
      return this.m_iLastShotLevel;
    }
  }

  public float LastQuickShotBonus
  {
    get
    {
      return this.m_fLastQuickShotBonus;
    }
  }

  public int TargetCount
  {
    get
    {
      // Unity's integer Random.Range excludes its upper bound, so the +1 gives 1 to targetMaxCount
      // inclusive.
      return Random.Range(1, this.targetMaxCount[this.Difficulty] + 1);
    }
  }

  public float NextRoundDelay
  {
    get
    {
      return Random.Range(this.nextRoundDelayMin[this.Difficulty], this.nextRoundDelayMax[this.Difficulty]);
    }
  }

  public float EndPositionSize01
  {
    get
    {
      return this.endPositionSize01[this.Difficulty];
    }
  }

  public float ClayFireLockEndTime
  {
    get
    {
      return this.m_fClayFireLockEndTime;
    }
  }

  public bool IsFireLock
  {
    get
    {
      // The lock holds while the stored end time is still ahead of the current time.
      return this.m_fClayFireLockEndTime > this.CurrentTime;
    }
  }

  public int MissDefenceCount
  {
    get
    {
      return this.m_iMissDefenceCount;
    }
  }

  public int GetBonusScore
  {
    get
    {
      return this.m_BonusScore;
    }
  }

  public bool IsBaseVoice
  {
    get
    {
      return this.m_isBaseVoice;
    }
  }

  public bool IsBallons
  {
    get
    {
      return this.m_isballons;
    }
  }
}
