/*
 * Each time the object is enabled, one playback is scheduled for playDelayTime seconds later on
 * the TimeHelper clock, and Update fires it once. A roll against playRate decides whether anything
 * plays, then either every clip or one random clip goes to AudioManager. With isDisableStop set,
 * disabling stops every listed clip.
 */
using UnityEngine;

public class PanelActiveAudio : MonoBehaviour
{
    // 팝업창이 열릴 때 재생할 사운드
    public AudioClip[] activeAudioClips;
    // 재생 간격
    public float playDelayTime;
    // 랜덤 재생
    public bool isRandom;
    // 닫을 때 사운드 중단
    public bool isDisableStop;
    // 재생 유무
    private bool m_isPlay;
    // 재생 시간
    private float m_fAudioPlayTime;

    // 재생 확률
    public float playRate = 1;

    void OnEnable()
    {
        m_isPlay = true;
        m_fAudioPlayTime = TimeHelper.time + playDelayTime;
    }

    void OnDisable()
    {
        // 닫을 때 사운드 중단
        if (isDisableStop)
        {
            foreach (AudioClip audioClip in activeAudioClips)
            {
                if (AudioManager.IsInstance())
                {
                    AudioManager.Instance.StopAudioClip(audioClip);
                }
            }
        }
    }

    void Update()
    {
        if (m_isPlay && TimeHelper.time >= m_fAudioPlayTime)
        {
            PlayAudio();
            // Clearing the flag limits playback to once per enable.
            m_isPlay = false;
        }
    }

    private void PlayAudio()
    {
        // The float range includes 1, so a playRate of 1 always plays and 0.3 plays about 30% of
        // the time.
        float rate = Random.Range(0, 1f);
        if (rate <= playRate)
        {
            if (!isRandom)
            {
                if (activeAudioClips != null)
                {
                    foreach (AudioClip audioClip in activeAudioClips)
                    {
                        AudioManager.Instance.PlayAudioClip(audioClip);
                    }
                }
            }
            else
            {
                if (activeAudioClips != null)
                {
                    // The integer overload excludes the upper bound, so three clips give index 0,
                    // 1 or 2.
                    int index = Random.Range(0, activeAudioClips.Length);
                    AudioManager.Instance.PlayAudioClip(activeAudioClips[index]);
                }
            }
        }
    }
}
