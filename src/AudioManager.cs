using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds for every scene. The engine here has no audio output, so the manager
/// keeps the record of what is playing: a looping clip plays until it is stopped, any other clip
/// (the stand-in clips hold no sound, so they have no length) ends after the frame it started in.
/// Background audio (music, voices) and effects can each be switched off; the saved options
/// decide at start.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private class PlayingClip
	{
		public AudioClip audioClip;
		public bool isLoop;
		public bool isEffect;
		public float startTime;
	}

	#region Member Variables
	private List<PlayingClip> m_listPlaying = new List<PlayingClip>();
	private bool m_isBGAOn = true;
	private bool m_isEffectOn = true;

	private static AudioManager m_instance = null;
	#endregion

	public static AudioManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
				if (m_instance == null)
				{
					GameObject go = new GameObject("_AudioManager");
					DontDestroyOnLoad(go);
					m_instance = go.AddComponent<AudioManager>();
				}
			}
			return m_instance;
		}
	}

	private void Awake()
	{
		m_isBGAOn = OptionManager.Instance.IsBgm;
		m_isEffectOn = OptionManager.Instance.IsEffect;
	}

	private void Update()
	{
		float now = Time.realtimeSinceStartup;
		m_listPlaying.RemoveAll(playing => !playing.isLoop && playing.startTime < now);
	}

	#region Public
	/// <summary>
	/// isEffect marks effect sounds (buttons, hits); the others (music, voices) are the background
	/// audio that StopBGA stops. Playing a clip again restarts it; a clip of a group that is
	/// switched off does not play.
	/// </summary>
	public void PlayAudioClip(AudioClip audioClip, bool isLoop, bool isEffect)
	{
		if (audioClip == null || !(isEffect ? m_isEffectOn : m_isBGAOn))
		{
			return;
		}

		m_listPlaying.RemoveAll(playing => playing.audioClip == audioClip);

		PlayingClip playingClip = new PlayingClip();
		playingClip.audioClip = audioClip;
		playingClip.isLoop = isLoop;
		playingClip.isEffect = isEffect;
		playingClip.startTime = Time.realtimeSinceStartup;
		m_listPlaying.Add(playingClip);
	}

	public void StopBGA()
	{
		m_listPlaying.RemoveAll(playing => !playing.isEffect);
	}

	/// <summary>
	/// Off stops the background audio that is playing and keeps new background audio from playing.
	/// </summary>
	public void BGAOnOff(bool isOn)
	{
		m_isBGAOn = isOn;
		if (!isOn)
		{
			StopBGA();
		}
	}

	/// <summary>
	/// Off stops the effects that are playing and keeps new effects from playing.
	/// </summary>
	public void EffectOnOff(bool isOn)
	{
		m_isEffectOn = isOn;
		if (!isOn)
		{
			m_listPlaying.RemoveAll(playing => playing.isEffect);
		}
	}
	#endregion

	/// <summary>
	/// Plays a clip once as an effect.
	/// </summary>
	public void PlayAudioClip(AudioClip audioClip)
	{
		PlayAudioClip(audioClip, false, true);
	}

	public void StopAudioClip(AudioClip audioClip)
	{
		m_listPlaying.RemoveAll(playing => playing.audioClip == audioClip);
	}

	/// <summary>
	/// Whether the manager exists, without creating it.
	/// </summary>
	public static bool IsInstance()
	{
		return m_instance != null;
	}

	#region Match
	private List<AudioClip> m_listPausedBGA = new List<AudioClip>();

	/// <summary>
	/// A paused background clip is not playing.
	/// </summary>
	public bool IsPlaying(AudioClip audioClip)
	{
		return !m_listPausedBGA.Contains(audioClip) && m_listPlaying.Exists(playing => playing.audioClip == audioClip);
	}

	public void PlayBGAClip(AudioClip audioClip, bool isLoop)
	{
		m_listPausedBGA.Remove(audioClip);
		PlayAudioClip(audioClip, isLoop, false);
	}

	/// <summary>
	/// Holds a playing background clip where it is, until ResumeBGA.
	/// </summary>
	public void PauseBGA(AudioClip audioClip)
	{
		if (m_listPlaying.Exists(playing => playing.audioClip == audioClip) && !m_listPausedBGA.Contains(audioClip))
		{
			m_listPausedBGA.Add(audioClip);
		}
	}

	public void ResumeBGA(AudioClip audioClip)
	{
		m_listPausedBGA.Remove(audioClip);
	}
	#endregion
}
