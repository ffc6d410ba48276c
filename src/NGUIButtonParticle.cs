using UnityEngine;

/// <summary>
/// 버튼 클릭 시 파티클을 실행시킨다.
/// </summary>
[AddComponentMenu("GALNEVEX/UTIL/NGUI Button Particle")]
public class NGUIButtonParticle : MonoBehaviour {
    /// <summary>
    /// 실행시킬 파티클들.
    /// </summary>
    public ParticleSystem[] particles;

    /// <summary>
    /// 실행까지 시간.
    /// </summary>
    public float delayTime;

    /// <summary>
    /// 재생 시간.
    /// </summary>
    private float m_fPlayTime;

    /// <summary>
    /// 시작.
    /// </summary>
    void Start()
    {
        // Clicks on this object's NGUI collider call Play.
        UIEventListener.Get(gameObject).onClick += Play;
    }

    /// <summary>
    /// 갱신.
    /// </summary>
	void Update () 
    {
        // Zero means nothing is pending. A click while pending reschedules, so rapid clicks play
        // once, delayTime after the last click.
        if (m_fPlayTime > 0 && TimeHelper.time >= m_fPlayTime)
        {
            PlayParticles();
            m_fPlayTime = 0;
        }
	}

    /// <summary>
    /// '클릭' 이벤트 시 실행되는 메소드.
    /// </summary>
    /// <param name="go">연관된 게임오브젝트</param>
    private void Play(GameObject go)
    {
        m_fPlayTime = TimeHelper.time + delayTime;
    }

    /// <summary>
    /// 파티클 재생.
    /// </summary>
    private void PlayParticles()
    {
        if (particles != null)
        {
            foreach (ParticleSystem particle in particles)
            {
                particle.Play();
            }
        }
    }
}
