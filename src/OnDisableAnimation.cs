/*
 * Deactivates its own GameObject when its Disable method runs.
 */
using UnityEngine;

public class OnDisableAnimation : MonoBehaviour {

	void Disable()
    {
        gameObject.SetActive(false);
    }
}
