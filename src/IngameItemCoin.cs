/*
 * A collectible coin that, while isTriggerHit is on, calls the game system's AddCoin once when an
 * object tagged "ball" enters its trigger, then hides itself.
 */
using UnityEngine;

public class IngameItemCoin : MonoBehaviourObject
{
    public GameSystemBase gameSystemInstance;
    public bool isTriggerHit = true;

    public void OnTriggerEnter(Collider other)
    {
        if (isTriggerHit)
        {
            if (other.CompareTag("ball"))
            {
                Hit();
            }
        }
    }

    public void Play()
    {
        _gameObject.SetActive(true);
    }

    public void Stop()
    {
        _gameObject.SetActive(false);
    }

    public void Hit()
    {
        gameSystemInstance.AddCoin();

        Stop();
    }
}
