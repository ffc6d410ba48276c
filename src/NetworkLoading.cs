using UnityEngine;

/// <summary>
/// Shows the scene's loading pop-up while a server request runs. Play hides it again by itself
/// after TIMEOUT seconds, so a request that never answers does not hold the screen; a scene
/// without a NetworkLoading shows nothing.
/// </summary>
public class NetworkLoading : MonoBehaviour
{
	#region Member Variables
	private const float TIMEOUT = 10.0f;

	public UIPopupPanelNetworkLoading uiPopupPanelNetworkLoading;

	private bool m_isPlaying = false;
	private float m_fTimeoutTime = 0.0f;

	private static NetworkLoading m_instance = null;
	#endregion

	private static NetworkLoading Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(NetworkLoading)) as NetworkLoading;
			}
			return m_instance;
		}
	}

	private void Update()
	{
		if (m_isPlaying && m_fTimeoutTime <= TimeHelper.time)
		{
			StopLoading();
		}
	}

	#region Public
	public static void Play()
	{
		NetworkLoading networkLoading = Instance;
		if (networkLoading != null)
		{
			networkLoading.PlayLoading();
		}
	}

	public static void Stop()
	{
		NetworkLoading networkLoading = Instance;
		if (networkLoading != null)
		{
			networkLoading.StopLoading();
		}
	}
	#endregion

	#region Private
	private void PlayLoading()
	{
		m_fTimeoutTime = TimeHelper.time + TIMEOUT;

		// Requests that follow one another keep the pop-up that is already up.
		if (m_isPlaying || uiPopupPanelNetworkLoading == null)
		{
			return;
		}

		m_isPlaying = true;
		UIPopupPanelManager.PlayPopup(uiPopupPanelNetworkLoading);
	}

	private void StopLoading()
	{
		if (!m_isPlaying)
		{
			return;
		}

		m_isPlaying = false;
		uiPopupPanelNetworkLoading.Out();
	}
	#endregion

	/// <summary>
	/// Like Play, for a wait with no end of its own (a purchase): the pop-up stays until Stop.
	/// </summary>
	public static void PlayIgnoreTimeout()
	{
		NetworkLoading networkLoading = Instance;
		if (networkLoading != null)
		{
			networkLoading.PlayLoading();
			networkLoading.m_fTimeoutTime = float.MaxValue;
		}
	}
}
