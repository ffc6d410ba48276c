/*
 * Hit applies the item, stops the box and plays its burst effect at the box position. Play and
 * stop only show and hide the object.
 */
using UnityEngine;

public class ShortTrackItemBox : ItemBoxBase
{
	public ParticleSystem itemBoxEffect;
	public Transform boxPosition;

	public void Hit()
	{
		DoItem();
		Stop();
		
		itemBoxEffect.transform.position = boxPosition.position;
		itemBoxEffect.Play();
	}

	protected override void OnPlay()
	{
		_gameObject.SetActive( true );
	}
	
	protected override void OnStop()
	{
		_gameObject.SetActive( false );
	}
}
