/*
 * Shows a balloon at a given position and hides it again, either after it has been up for
 * PocketBallDefine.BALLOON_SHOW_TIME seconds or, once m_Collision is set, when its particle effect
 * stops playing.
 */
using UnityEngine;

public class BalloonBase : MonoBehaviourObject
{
	Color m_OriginalColor = new Color();
	float m_Timer;
	float m_AlphaTimer;
	float m_Alpha;
	public bool m_Collision;
	public Animation m_Animation;
	public ParticleSystem m_Particle;
	public GameObject m_Mesh;
	public AudioClip	m_BombSound;
	public AudioClip	m_BonusVoiceSound;		
	
	
	// Use this for initialization
	void Awake ()
	{
		m_Collision = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(false == m_Collision)
		{
			m_Timer += Time.deltaTime;
			
			if(m_Animation.isPlaying)
				m_Animation.Play();	
		
			
			if(m_Timer > PocketBallDefine.BALLOON_SHOW_TIME)
			{
				Hide();
			}
		}
		else
		{
			if(false == m_Particle.isPlaying)
			{
				Hide();
			}
		}
	}
	
	/// <summary>
	/// Acts only while the object is inactive, so calling it on a visible balloon neither moves it
	/// nor restarts its animation.
	/// </summary>
	public void Show(Vector3 _StartPosition)
	{
		if(false == this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
			
			m_Animation.Play();
			_position = _StartPosition;
			m_Collision = false;
		}
	}
	
	public void Hide()
	{
		
		if(true == this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
			
			m_Timer = 0;
			m_Animation.Stop();
		}
	}

}
