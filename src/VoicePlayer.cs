using UnityEngine;

/// <summary>
/// Voice requests are single-slot: a new request overwrites the pending index, and a request is
/// dropped rather than waited on when the current voice or any priority voice is still sounding.
/// </summary>
public class VoicePlayer : MonoBehaviour {
	private int m_PlayingVoiceIndex;
	private int m_PlayVoiceIndex;
	private bool m_Play;
	private bool m_PlayReservation;

	public AudioClip[] m_VoiceList;
	public AudioClip[] m_PriorityVoiceList;

	// Use this for initialization
	void Awake() {
		m_PlayVoiceIndex = 0;
		m_Play = false;

		m_PlayReservation = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_PlayReservation) {
			if (m_Play) {
				// The reservation stays set while the started voice plays, so later requests are
				// ignored until it ends.
				if (!AudioManager.Instance.IsPlaying(m_VoiceList[m_PlayingVoiceIndex]))
				{
					m_Play = false;
					m_PlayReservation = false;
				}
			} else {
				// Checks the previous voice, which is still the old index here.
				if (!AudioManager.Instance.IsPlaying(m_VoiceList[m_PlayingVoiceIndex])) {
					for (int i = 0; i < m_PriorityVoiceList.Length; i++)
					{
						if (AudioManager.Instance.IsPlaying(m_PriorityVoiceList[i])) {
							m_PlayReservation = false;
							break;
						} else if ((i + 1) == m_PriorityVoiceList.Length) {
							//始める
							m_Play = true;
							//音設定
							m_PlayingVoiceIndex = m_PlayVoiceIndex;
							AudioManager.Instance.PlayAudioClip(m_VoiceList[m_PlayingVoiceIndex]);
						}
					}
				} else {
					m_PlayReservation = false;
				}
			}

		}
	}

	//////////////////////////
	//! @brief 再生予約
	public void Reservation(int _Index) {
		m_PlayVoiceIndex = _Index;
	}

	//////////////////////////
	//! @brief 再生
	public void PlayVoice() {
		if (m_PlayVoiceIndex < m_VoiceList.Length) {
			m_PlayReservation = true;
		}
	}

	public void PlayVoice(int _Index) {
		if (_Index < m_VoiceList.Length) {
			m_PlayVoiceIndex = _Index;
			m_PlayReservation = true;
		}
	}

}
