using UnityEngine;

/// <summary>
/// A clay (or bomb, balloon, item box, coin, fever UFO) thrown along an arc by ClayTargetManager.
/// ClayFire calls Hit when a shot lands near it on screen. It breaks after hitCount hits; a target
/// that lands unbroken is a miss.
/// </summary>
public class ClayTarget : MonoBehaviourObject
{
  public ClayDefine.TargetType targetType;
  public float hitDistanceRatio	= 1.0f;		// scales ClayDefine.ShotCheckDistance for this target
  public int hitCount				= 1;		// hits needed to break it (a Double clay takes 2)
  public float arcHeight			= 6.0f;
  public ParticleSystem hitEffect;

  private Vector3 m_start;
  private Vector3 m_end;
  private float m_liveTime;
  private float m_timer;
  private int m_hitRemain;
  private bool m_isPlaying;

  public bool IsPlaying
  {
    get { return m_isPlaying; }
  }

  void Start()
  {
    // Pooled targets wait hidden until they are thrown.
    if(m_isPlaying == false)
    {
      SetActive(false);
    }
  }

  /// <summary>
  /// Throws the target from start to end over liveTime seconds.
  /// </summary>
  public void Play(Vector3 start, Vector3 end, float liveTime)
  {
    m_start		= start;
    m_end		= end;
    m_liveTime	= Mathf.Max(liveTime, 0.1f);
    m_timer		= 0.0f;
    m_hitRemain	= Mathf.Max(hitCount, 1);
    m_isPlaying	= true;

    _position	= start;
    SetActive(true);
  }

  void Update()
  {
    if(m_isPlaying == false)
    {
      return;
    }

    m_timer += Time.deltaTime;
    float t = Mathf.Clamp01(m_timer / m_liveTime);
    _position = Vector3.Lerp(m_start, m_end, t) + Vector3.up * (arcHeight * 4.0f * t * (1.0f - t));

    if(m_timer >= m_liveTime)
    {
      ClayGameSystem.Instance.MissTarget(targetType, m_liveTime);
      End();
    }
  }

  /// <summary>
  /// A hit while the gun is locked by a bomb does nothing. Each hit scores through
  /// ClayGameSystem.HitTarget with the time since the throw (the quick-shot delay); the breaking
  /// hit counts as clear.
  /// </summary>
  public void Hit()
  {
    if(m_isPlaying == false || ClayGameSystem.Instance.IsFireLock)
    {
      return;
    }

    m_hitRemain--;
    bool isClear = m_hitRemain <= 0;

    switch(targetType)
    {
    case ClayDefine.TargetType.Item:
      GetComponent<ClayItemBox>().Hit();
      break;
    case ClayDefine.TargetType.Coin:
      ClayGameSystem.Instance.AddCoin();
      break;
    case ClayDefine.TargetType.Bomb:
      (FindObjectOfType(typeof(ClayCamera)) as ClayCamera).CollisionShake(0.0f, 1.0f);
      break;
    }

    ClayGameSystem.Instance.HitTarget(targetType, m_timer, isClear);

    hitEffect.transform.position = _position;
    hitEffect.Play();

    if(isClear)
    {
      End();
    }
  }

  void End()
  {
    m_isPlaying = false;
    SetActive(false);
  }
}
