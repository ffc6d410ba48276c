/*
 * A pooled balloon is shown at a start point, fades in and floats upward, then hides itself past a
 * height. If something enters its trigger first, it pops with a particle burst, two sounds and a
 * score award, and hides once the burst ends. Show resets the fade, timers and position each time
 * the balloon is reused.
 */
using UnityEngine;

public class GolfBalloon : MonoBehaviourObject {

	private Color	m_OriginalColor;
	private float	m_Timer;
	private float	m_AlphaTimer;
	private float	m_Alpha;

    private bool m_Collision;

    public Animation m_Animation;
    public ParticleSystem m_Particle;
    public GameObject m_Mesh;
    public AudioClip m_BombSound;
    public AudioClip m_BonusVoiceSound;

	private void Awake()
	{
		// The mesh colour is cached so that only its alpha changes per frame and the RGB stays as
		// authored.
		m_OriginalColor		= m_Mesh.renderer.material.color;
		m_AlphaTimer		= 0.0f;
		m_Alpha				= 0.0f;
		m_Timer				= 0.0f;

        m_Collision = false;
	}
	
	private void Update()
	{
        if (m_Collision == false)
        {
            if (m_AlphaTimer < 1.0f)
		    {
			    m_AlphaTimer	+= Time.deltaTime;
			    // Alpha follows the timer and reaches 1 about one second after Show; for example,
			    // 0.5 s in, alpha is 0.5.
			    m_Alpha	= Mathf.Lerp(0.0f, 1.0f, m_AlphaTimer);
			    m_OriginalColor.a	    = m_Alpha;
			    m_Mesh.renderer.material.color	= m_OriginalColor;
		    }

            m_Timer += Time.deltaTime;

            // The balloon rises 40 units per second, so one shown at y = 0 passes the 400 limit
            // and hides after about 10 seconds.
            _position	+= (Vector3.up * (40.0f * Time.deltaTime));

            if (m_Animation.isPlaying == true)
            {
                m_Animation.Play();
            }

            if (_position.y > 400.0f)
            {
                Hide();
            }
        }
        else
        {
            // After a pop, the balloon stays active only until its particle burst stops playing.
            if (m_Particle.isPlaying == false)
            {
                Hide();
            }
        }
	}

    public void Show(Vector3 _StartPosition)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
            m_Animation.gameObject.SetActive(true);
            m_Animation.Play();
            _position = _StartPosition;
            m_AlphaTimer	= 0.0f;
		    m_Alpha			= 0.0f;
		    m_Timer			= 0.0f;
		    m_OriginalColor.a = 0.0f;
		    m_Mesh.renderer.material.color	= m_OriginalColor;
            m_Collision = false;
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf == true)
        {
            gameObject.SetActive(false);
            m_Animation.Stop();
        }
    }

    void OnTriggerEnter()
    {
        m_Collision = true;
        m_Animation.Stop();
        m_Animation.gameObject.SetActive(false);
        m_Particle.Play();
        AudioManager.Instance.PlayAudioClip(m_BombSound);

        AudioManager.Instance.PlayAudioClip(m_BonusVoiceSound);
        GolfGameSystem.Instance.MyAddBalloonScore(GolfDefine.BALLOON_SCORE);
    }
}
