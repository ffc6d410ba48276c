/*
 * Plays a friend-change animation with its sound clips and runs a callback at the change point.
 * Play only stores the callback. PlayAnimation restarts the animation and plays every clip.
 * EvtPlayFriendParticle restarts the particle effect. EvtChangeFriend stops the particle effect
 * and then invokes the stored callback.
 */
using UnityEngine;

public class UIIngameChangeFriendAniInfo : MonoBehaviourObject
{
	public delegate void OnChangeFriend();

	public Animation aniChange;
	public ParticleSystem particleFriend;

	public AudioClip[] audioChangeEfffect;

	private OnChangeFriend m_onChangeFriend;

	public void Play(OnChangeFriend onChangeFriend)
	{
		m_onChangeFriend = onChangeFriend;
	}

	public void PlayAnimation()
	{	
		aniChange.Stop();
		aniChange.Play();
		for (int i = 0; i < audioChangeEfffect.Length; ++i)
		{
			AudioManager.Instance.PlayAudioClip(audioChangeEfffect[i]);
		}
	}

	private void EvtPlayFriendParticle()
	{
		particleFriend.Clear ();
		particleFriend.Play ();
	}

	private void EvtChangeFriend()
	{
		particleFriend.Clear ();
		particleFriend.Stop ();

		if(m_onChangeFriend != null)
		{
			m_onChangeFriend();
		}
	}
	
	public bool IsPlayingAnimation()
	{
		return aniChange.isPlaying;
	}
}
