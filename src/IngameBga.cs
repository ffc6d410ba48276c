/*
 * Drives the in-game background music from the game system's playing and max-fever flags,
 * comparing them with last frame's values on every Update. Entering fever plays the fever clip
 * once and pauses the main track; leaving fever stops that clip and resumes the main track.
 * Starting play starts the main track, and stopping play stops both clips.
 */
using UnityEngine;

public class IngameBga : MonoBehaviour
{
	public string playAudioName;
	public string feverAudioName;
	public AudioClip playAudioClip;
	public AudioClip feverAudioClip;
	public GameSystemBase gameSystemBase;
    private bool m_isApplicationQuit;
	bool m_isPlaying = false;
	bool m_isFever = false;
	bool m_isPlayBga = false;
	
	void Start ()
	{
		InitBgaAudioClip ();
	}
	
	void Update ()
	{
		bool isPlaying = gameSystemBase.IsPlaying;
		bool isFever = gameSystemBase.IsMaxFever;
		// Fever transitions are checked before a plain start of play, so if play starts already in
		// fever the fever clip plays, and the pause does nothing because the main track has not
		// started yet.
		if (isPlaying && !m_isFever && isFever) {
			AudioManager.Instance.PlayAudioClip(feverAudioClip, false, false);
			PauseBGA(); //wait feverAudioClip Play!
		} else if (isPlaying && m_isFever && !isFever) {
			AudioManager.Instance.StopAudioClip(feverAudioClip);
			PlayBga ();
		} else if (!isFever && !m_isPlaying && isPlaying) {//play bga;
			PlayBga();
		} else if (!isPlaying && m_isPlaying) {//stop bga;
			AudioManager.Instance.StopAudioClip(feverAudioClip);
			m_isFever = false;
			StopBGA();
		}
		
		m_isPlaying = isPlaying;
		// The fever state is recorded only while playing; when play stops it is reset at the stop
		// branch instead.
		if (isPlaying) {
			m_isFever = isFever;
		}
	}
	
	void OnDestroy() {
        // m_isApplicationQuit is set by OnApplicationQuit, so music is stopped here only when this
        // object is destroyed while the app keeps running, for example on a scene change.
        if (m_isApplicationQuit == false)
        {
            AudioManager.Instance.StopBGA();
        }
	}
	
	void InitBgaAudioClip ()
	{
		if (null == playAudioClip) {
			playAudioClip = AssetBundleManager.Instance.GetBgmAudioClip (playAudioName);
		}
		if (null == feverAudioClip) {
			feverAudioClip = AssetBundleManager.Instance.GetBgmAudioClip (feverAudioName);
		}
	}
	
	void PlayBga ()
	{
		// m_isPlayBga marks that the looping clip has been started once, so later calls resume it
		// instead of starting it again.
		if (m_isPlayBga) {
			AudioManager.Instance.ResumeBGA (playAudioClip);
		} else {
			AudioManager.Instance.PlayBGAClip (playAudioClip, true);
			m_isPlayBga = true;
		}
	}
	
	void PauseBGA ()
	{
		if (m_isPlayBga) {
			AudioManager.Instance.PauseBGA (playAudioClip);
		}
	}
	
	void StopBGA ()
	{
		if (m_isPlayBga) {
			AudioManager.Instance.StopBGA ();
		}
	}

    private void OnApplicationQuit()
    {
        m_isApplicationQuit = true;
    }
}
