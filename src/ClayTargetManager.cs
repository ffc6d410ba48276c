using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Throws each round's targets from the pool: a random count of clays (bombs and balloons among
/// them by the difficulty's chances), a fever UFO during max fever, the item box when its time
/// has come, and coins from PlayCoin one after another. Targets fly from the low start area to a
/// point in the end area, which widens with the difficulty.
/// </summary>
public class ClayTargetManager : MonoBehaviour
{
  public ClayObjectPool objectPool;
  public ClayFire clayFire;
  public ItemManager itemManager;

  public Vector3 startCenter	= new Vector3(0.0f, -12.0f, 30.0f);
  public Vector3 startSize	= new Vector3(40.0f, 0.0f, 10.0f);
  public Vector3 endCenter	= new Vector3(0.0f, 8.0f, 40.0f);
  public Vector3 endSize		= new Vector3(30.0f, 8.0f, 10.0f);
  public float liveTime		= 2.5f;		// flight time of a clay
  public float coinDelay		= 0.3f;		// time between two coins

  private int m_coinRemain;
  private float m_coinTimer;

  void Start()
  {
    // ClayFire hit-tests every pooled target; the pool was filled in its Awake.
    foreach(Queue<ClayTarget> targets in objectPool.GetAllObjects())
    {
      clayFire.SetTargets(targets.ToArray());
    }
  }

  void Update()
  {
    if(m_coinRemain <= 0 || ClayGameSystem.Instance.IsPlaying == false)
    {
      return;
    }

    m_coinTimer -= Time.deltaTime;
    if(m_coinTimer <= 0.0f)
    {
      m_coinTimer = coinDelay;
      m_coinRemain--;
      Throw(ClayDefine.TargetType.Coin, liveTime);
    }
  }

  /// <summary>
  /// Throws one round.
  /// </summary>
  public void Play()
  {
    ClayGameSystem system = ClayGameSystem.Instance;

    int count = system.TargetCount;
    for(int i = 0; i < count; i++)
    {
      Throw(system.MakeTargetType(), liveTime);
    }

    if(system.IsMaxFever)
    {
      Throw(ClayDefine.TargetType.MaxFever, ClayDefine.targetMaxFeverLiveTime);
    }

    // The item box comes every round from its time on, until it is shot (then NextItem moves
    // the time on).
    if(itemManager != null && itemManager.IsItemTime(system.CurrentTime))
    {
      Throw(ClayDefine.TargetType.Item, liveTime);
    }
  }

  /// <summary>
  /// Throws count coins, one every coinDelay seconds.
  /// </summary>
  public void PlayCoin(int count)
  {
    m_coinRemain += count;
  }

  void Throw(ClayDefine.TargetType type, float time)
  {
    ClayTarget target = objectPool.GetObject(type);
    // The pool is round-robin: a target still in the air is not thrown again.
    if(target == null || target.IsPlaying)
    {
      return;
    }

    float size01 = ClayGameSystem.Instance.EndPositionSize01;
    Vector3 start = startCenter + RandomIn(startSize);
    Vector3 end = endCenter + RandomIn(endSize) * size01;
    target.Play(start, end, time);

    AudioClip[] voices = null;
    if(type == ClayDefine.TargetType.Bomb)
    {
      voices = ClayGameSystem.Instance.BoomCreateAudioClip;
    }
    else if(type == ClayDefine.TargetType.MaxFever)
    {
      voices = ClayGameSystem.Instance.CreateUFOVoice;
    }
    if(voices != null && voices.Length > 0)
    {
      ClayGameSystem.Instance.AudioCheck(voices[Random.Range(0, voices.Length)]);
    }
  }

  // A random offset inside a box of the given size centred on zero.
  static Vector3 RandomIn(Vector3 size)
  {
    return new Vector3(size.x * Random.Range(-0.5f, 0.5f), size.y * Random.Range(-0.5f, 0.5f), size.z * Random.Range(-0.5f, 0.5f));
  }
}
