/*
 * The equipped gun limits the fire rate through one shared last-fire time. It plays the shot and
 * hit effects chosen by fever state. ClayFire checks Pressed or Press before each shot, then calls
 * PlayHit and PlayShot.
 */
using UnityEngine;

public class ClayGun : MonoBehaviourObject
{
  private float m_fLastFireTime;
  public float pressedDelay;
  public float pressDelay = 0.1f;
  public bool isPressGun;
  public string shotAnimation;
  public string feverShotAnimation;
  public ParticleSystem shotParticle;
  public ParticleSystem BazookaParticle;
  public AudioClip shotAudioClip;
  public AudioClip feverShotAudioClip;
  public AudioClip hitAudioClip;
  public AudioClip feverHitAudioClip;

  /// <summary>
  /// This getter has a side effect: once pressedDelay has passed, it stamps the current time and
  /// returns true. With a delay of 0.25 after firing at 10.0, it is false at 10.2 and true at
  /// 10.25.
  /// </summary>
  public bool Pressed
  {
    get
    {
      bool flag = false;
      if ((double) ClayGameSystem.Instance.CurrentTime >= (double) this.m_fLastFireTime + (double) this.pressedDelay)
      {
        flag = true;
        this.m_fLastFireTime = ClayGameSystem.Instance.CurrentTime;
      }
      return flag;
    }
  }

  public bool Press
  {
    get
    {
      bool flag = false;
      // Only guns flagged isPressGun fire while held, and they share the last-fire time with
      // Pressed.
      if (this.isPressGun && (double) ClayGameSystem.Instance.CurrentTime >= (double) this.m_fLastFireTime + (double) this.pressDelay)
      {
        flag = true;
        this.m_fLastFireTime = ClayGameSystem.Instance.CurrentTime;
      }
      return flag;
    }
  }

  public void PlayShot(bool isFever)
  {
    string str = isFever ? this.feverShotAnimation : this.shotAnimation;
    if (!string.IsNullOrEmpty(str))
      this._animation.Play(str);
    AudioClip clip = isFever ? this.feverShotAudioClip : this.shotAudioClip;
    AudioManager.Instance.PlayAudioClip(clip);
    if (this.shotParticle != null)
      this.shotParticle.Play();
    // The bazooka particle starts only when idle, so rapid shots do not restart it.
    if (this.BazookaParticle == null || this.BazookaParticle.isPlaying)
      return;
    this.BazookaParticle.Play();
  }

  public void PlayHit(bool isFever)
  {
    AudioClip clip = isFever ? this.feverHitAudioClip : this.hitAudioClip;
    AudioManager.Instance.PlayAudioClip(clip);
  }
}
