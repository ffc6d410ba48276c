/*
 * Plays a one-shot info effect: activates the object, restarts its animation, plays every child
 * particle system and both audio clips. The child particles are collected once, either in Awake or
 * on the first Play that activates the object.
 */
using UnityEngine;

public class UIIngameSimpleInfo : MonoBehaviourObject
{
	public AudioClip audioClip;
	public AudioClip vcAudioClip;
	private ParticleSystem[] m_effets;
	private bool m_isAwake;

	private void Awake()
	{
		if(m_isAwake == false)
		{
			m_effets = GetComponentsInChildren<ParticleSystem>();
			m_isAwake = true;
		}
	}

	public void Play()
	{
		if(_gameObject.activeSelf == false)
		{
			SetActive(true);

			if(m_isAwake == false)
			{
				Awake ();
			}
		}

		_animation.Stop ();
		_animation.Play ();

		foreach(ParticleSystem p in m_effets)
		{
			p.Play();
		}

		AudioManager.Instance.PlayAudioClip (audioClip);
		
		AudioManager.Instance.PlayAudioClip (vcAudioClip);
	}
}
