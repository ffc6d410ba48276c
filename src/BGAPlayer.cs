/*
 * Starts a background clip on Start, looking it up by bgaName when none is assigned, and can stop
 * it when this object is destroyed.
 */
using UnityEngine;

public class BGAPlayer : MonoBehaviourObject
{
	public AudioClip bgaAudioClip;
	public string bgaName;
	public bool isLoop;
	public bool isStopWheneSceneOut;

	private bool m_isApplicationQuit;

	void Start()
	{
		if (null == bgaAudioClip) 
		{
			bgaAudioClip = AssetBundleManager.Instance.GetBgmAudioClip(bgaName);
		}

		AudioManager.Instance.PlayAudioClip (bgaAudioClip, isLoop, false);
	}

	void OnDestroy()
	{
		// Skipped on quit, since Unity calls OnApplicationQuit before destroying objects.
		if (!m_isApplicationQuit && isStopWheneSceneOut) 
		{
			AudioManager.Instance.StopBGA ();
		}
	}

	void OnApplicationQuit()
	{
		m_isApplicationQuit = true;
	}
}
