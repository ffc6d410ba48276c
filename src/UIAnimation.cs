/*
 * Turns the object on if needed, restarts its required Animation from the beginning and plays the
 * assigned clip.
 */
using UnityEngine;

[RequireComponent (typeof(Animation))]
public class UIAnimation : MonoBehaviourObject
{
    public AudioClip animationAudio;

    public void Play()
    {
        if (!_activeSelf) SetActive(true);
        if (_animation != null)
        {
            // Stopping first makes a replay restart instead of continuing.
            _animation.Stop();
            _animation.Play();

            AudioManager.Instance.PlayAudioClip(animationAudio);
        }
    }
}
