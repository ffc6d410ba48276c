/*
 * Item box shown or hidden as the base class plays or stops it; a "ball" entering its trigger
 * applies the item, stops the box and plays the hit effect.
 */
using UnityEngine;

public class TennisItemBox : ItemBoxBase
{
    public ParticleSystem itemBoxEffect;

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ball"))
        {
            Hit();
        }
    }

    void Hit()
    {
        DoItem();
        Stop();
        itemBoxEffect.Play();
    }

    protected override void OnPlay()
    {
        _gameObject.SetActive(true);
    }

    protected override void OnStop()
    {
        _gameObject.SetActive(false);
    }
}
