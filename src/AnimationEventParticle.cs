/*
 * Gives animation events five entry points, Play1 to Play5, each starting every particle system in
 * its matching array at once.
 */
using UnityEngine;

[AddComponentMenu("GALNEVEX/UTIL/Animation Event Particle")]
public class AnimationEventParticle : MonoBehaviour
{
	public ParticleSystem[] particle1;
	public ParticleSystem[] particle2;
	public ParticleSystem[] particle3;
	public ParticleSystem[] particle4;
	public ParticleSystem[] particle5;

	public void Play1()
	{
		// A null array is skipped silently and an empty one loops zero times, so unassigned slots
		// do nothing when an event fires.
		if (particle1 == null) {
			return;		
		}

		foreach( ParticleSystem ps in particle1)
		{
			ps.Play();
		}
	}

	public void Play2()
	{
		if (particle2 == null) {
			return;		
		}
		
		foreach( ParticleSystem ps in particle2)
		{
			ps.Play();
		}
	}
	
	public void Play3()
	{
		if (particle3 == null) {
			return;		
		}
		
		foreach( ParticleSystem ps in particle3)
		{
			ps.Play();
		}
	}
	
	public void Play4()
	{
		if (particle4 == null) {
			return;		
		}
		
		foreach( ParticleSystem ps in particle4)
		{
			ps.Play();
		}
	}
	
	public void Play5()
	{
		if (particle5 == null) {
			return;		
		}
		
		foreach( ParticleSystem ps in particle5)
		{
			ps.Play();
		}
	}
}
