using UnityEngine;

/// <summary>
/// Sits on an equipped golf club; the ball plays its hit sound on the tee shot.
/// </summary>
public class GolfHammerEquipment : MonoBehaviour
{
	public AudioClip hitSound;

	public void PlayHitSound()
	{
		if (hitSound != null)
			AudioManager.Instance.PlayAudioClip(hitSound);
	}
}
