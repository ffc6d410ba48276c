/*
 * Item box that fires its item when a collider tagged "ball" enters it. It then stops, which hides
 * its object, and plays its effect.
 */
using UnityEngine;

public class BoxingItemBox : ItemBoxBase 
{
	public ParticleSystem itemBoxEffect;

	public void OnTriggerEnter(Collider other)
	{
		if( other.CompareTag("ball"))
			Hit();
	}

	public void Hit()
	{
		DoItem();
		Stop();
		itemBoxEffect.Play();
	}

	protected override void OnPlay ()
	{
		_gameObject.SetActive(true);
	}

	protected override void OnStop ()
	{
		_gameObject.SetActive(false);
	}
}
