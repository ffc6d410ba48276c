/*
 * Fixed tuning for the clay-shooting game, all reached statically: per-type scores and fever
 * eligibility, the on-screen hit radius, quick-shot multipliers and combo bonuses. ClayGameSystem
 * passes a hit's type, clear flag and delay through GetScore, GetQuickShotLevel, GetQuickShotBonus
 * and GetTypeComboBonus to build the points it adds. ClayFire reads ShotCheckDistance to decide
 * which targets a tap reaches. TargetTypeToIndex and IndexToTargetType convert between the enum
 * and the indices 0 to 6, in declaration order.
 */
using System;
using UnityEngine;

public class ClayDefine
{
  public const float targetMaxFeverLiveTime = 5f;
  /// <summary>
  /// Hit radius in pixels for an 800-pixel-tall screen, used only when the device reports no dpi.
  /// </summary>
  public const float shotCheckDistance = 90f;
  /// <summary>
  /// Bomb locks forgiven at the start in sport item mode; ClayGameSystem.OnInit adds this to the
  /// miss-defence count.
  /// </summary>
  public const int sportitem_missdefence_count = 1;
  private const int _score_enc = 67;
  public const bool defaultTargetFever = true;
  public const bool doubleTargetFever = true;
  public const bool bombTargetFever = false;
  public const bool feverTargetFever = false;
  public const bool itemTargetFever = false;
  public const bool coinTargetFever = false;
  public const bool balloonTargetFever = false;
  private const int _defaultHitTargetScore = 67;
  private const int _doubleHitTargetScore = 67;
  private const int _balloonHitTargetScore = 67;
  private const int _feverHitTargetScore = 213;
  private const int _bombHitTargetScore = 67;
  private const int _itemHitTargetScore = 67;
  private const int _coinHitTargetScore = 67;
  private const int _defaultClearTargetScore = 39;
  private const int _doubleClearTargetScore = 62;
  private const int _balloonClearTargetScore = 939;
  private const int _feverClearTargetScore = 213;
  private const int _bombClearTargetScore = 67;
  private const int _itemClearTargetScore = 67;
  private const int _coinClearTargetScore = 67;
  /// <summary>
  /// Seconds the gun stays locked after an undefended bomb hit.
  /// </summary>
  public const float fire_lock_time = 2f;
  /// <summary>
  /// Paired with quickShotBonus by index, so both arrays must keep the same length. Entries must
  /// run from largest to smallest, because the lookups stop at the first entry below the given
  /// time.
  /// </summary>
  public static float[] quickShotTimes = new float[3]{ 1f, 0.5f, 0.3f };
  public static float[] quickShotBonus = new float[3]{ 1f, 1.3f, 3f };
  public static Vector3 hitForce = new Vector3(0.0f, 500f, 0.0f);

  public static float ShotCheckDistance
  {
    // Unity reports a dpi of 0 when it cannot tell, so the base radius is then scaled by screen
    // height: 1600 pixels tall gives 90 × 2 = 180. Otherwise the radius is half the dpi, so dpi
    // 320 gives 160 pixels.
    get
    {
      float dpi = Screen.dpi;
      if (dpi == 0f)
        return shotCheckDistance * ((float) Screen.height / 800f);
      return dpi / 2f;
    }
  }

  /// <summary>
  /// Base points before the quick-shot multiplier; types not listed, such as type_count, give 0. A
  /// cleared Default target is worth 100 and a cleared Balloon 1000.
  /// </summary>
  public static float GetScore(ClayDefine.TargetType type, bool isClear)
  {
    float num = 0.0f;
    switch (type)
    {
      case ClayDefine.TargetType.Default:
        num = isClear ? 100f : 0.0f;
        break;
      case ClayDefine.TargetType.Double:
        num = isClear ? 125f : 0.0f;
        break;
      case ClayDefine.TargetType.Bomb:
        num = isClear ? 0.0f : 0.0f;
        break;
      case ClayDefine.TargetType.MaxFever:
        num = isClear ? 150f : 150.335f;
        break;
      case ClayDefine.TargetType.Item:
        num = isClear ? 0.0f : 0.0f;
        break;
      case ClayDefine.TargetType.Coin:
        num = isClear ? 0.0f : 0.0f;
        break;
      case ClayDefine.TargetType.Balloon:
        num = isClear ? 1000f : 0.0f;
        break;
    }
    return num;
  }

  /// <summary>
  /// Only Default and Double hits count toward fever.
  /// </summary>
  public static bool GetFever(ClayDefine.TargetType type)
  {
    bool flag = false;
    switch (type)
    {
      case ClayDefine.TargetType.Default:
        flag = true;
        break;
      case ClayDefine.TargetType.Double:
        flag = true;
        break;
      case ClayDefine.TargetType.Bomb:
        flag = false;
        break;
      case ClayDefine.TargetType.MaxFever:
        flag = false;
        break;
      case ClayDefine.TargetType.Item:
        flag = false;
        break;
      case ClayDefine.TargetType.Coin:
        flag = false;
        break;
      case ClayDefine.TargetType.Balloon:
        flag = false;
        break;
    }
    return flag;
  }

  /// <summary>
  /// Unlisted values such as type_count fall through to 0, the same index as Default.
  /// </summary>
  public static int TargetTypeToIndex(ClayDefine.TargetType type)
  {
    int num = 0;
    switch (type)
    {
      case ClayDefine.TargetType.Default:
        num = 0;
        break;
      case ClayDefine.TargetType.Double:
        num = 1;
        break;
      case ClayDefine.TargetType.Bomb:
        num = 2;
        break;
      case ClayDefine.TargetType.Item:
        num = 3;
        break;
      case ClayDefine.TargetType.MaxFever:
        num = 4;
        break;
      case ClayDefine.TargetType.Coin:
        num = 5;
        break;
      case ClayDefine.TargetType.Balloon:
        num = 6;
        break;
    }
    return num;
  }

  /// <summary>
  /// Any index outside 0 to 6 gives Default rather than failing.
  /// </summary>
  public static ClayDefine.TargetType IndexToTargetType(int index)
  {
    ClayDefine.TargetType targetType = ClayDefine.TargetType.Default;
    switch (index)
    {
      case 0:
        targetType = ClayDefine.TargetType.Default;
        break;
      case 1:
        targetType = ClayDefine.TargetType.Double;
        break;
      case 2:
        targetType = ClayDefine.TargetType.Bomb;
        break;
      case 3:
        targetType = ClayDefine.TargetType.Item;
        break;
      case 4:
        targetType = ClayDefine.TargetType.MaxFever;
        break;
      case 5:
        targetType = ClayDefine.TargetType.Coin;
        break;
      case 6:
        targetType = ClayDefine.TargetType.Balloon;
        break;
    }
    return targetType;
  }

  /// <summary>
  /// Takes the bonus at the first threshold the time exceeds. A time of 1.2 gives 1. A time of 0.7
  /// exceeds 0.5 and gives 1.3. A time of 0.4 exceeds 0.3 and gives 3. A time of 0.3 or less
  /// exceeds none and keeps the default 1.
  /// </summary>
  public static float GetQuickShotBonus(float time)
  {
    float num = 1f;
    for (int index = 0; index < ClayDefine.quickShotTimes.Length; ++index)
    {
      if (ClayDefine.quickShotTimes[index] < time)
      {
        num = ClayDefine.quickShotBonus[index];
        break;
      }
    }
    return num;
  }

  /// <summary>
  /// Same search as GetQuickShotBonus but returns the index: 1.2 gives 0, 0.7 gives 1 and 0.4 gives
  /// 2. When no threshold is exceeded the result is also 0.
  /// </summary>
  public static int GetQuickShotLevel(float time)
  {
    int num = 0;
    for (int index = 0; index < ClayDefine.quickShotTimes.Length; ++index)
    {
      if (ClayDefine.quickShotTimes[index] < time)
      {
        num = index;
        break;
      }
    }
    return num;
  }

  /// <summary>
  /// The combo counts from one here: 0 gives 100, 4 gives 500, and 9 or more is capped at 1000.
  /// </summary>
  public static int GetComboBonus(int Combo)
  {
    ++Combo;
    return Combo >= 10 ? 1000 : Combo * 100;
  }

  /// <summary>
  /// After the shift by one, values 1 to 10 give 20 plus 15 per step, so combo 0 gives 20 and combo
  /// 9 gives 155. Anything above 10 gives 170, and a negative combo matches no case and yields 0.
  /// </summary>
  public static int GetTypeComboBonus(int Combo)
  {
    int num = 0;
    ++Combo;
    if (Combo > 10)
      return num = 170;
    switch (Combo)
    {
      case 1:
        num = 20;
        break;
      case 2:
        num = 35;
        break;
      case 3:
        num = 50;
        break;
      case 4:
        num = 65;
        break;
      case 5:
        num = 80;
        break;
      case 6:
        num = 95;
        break;
      case 7:
        num = 110;
        break;
      case 8:
        num = 125;
        break;
      case 9:
        num = 140;
        break;
      case 10:
        num = 155;
        break;
    }
    return num;
  }

  /// <summary>
  /// Member order is the index used by TargetTypeToIndex and by ClayObjectPool's queues; type_count
  /// follows the real types.
  /// </summary>
  public enum TargetType
  {
    Default,
    Double,
    Bomb,
    Item,
    MaxFever,
    Coin,
    Balloon,
    type_count,
  }
}
