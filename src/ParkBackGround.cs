/*
 * Spins the sky object about its forward axis at 2 degrees per second, one full turn every 180
 * seconds.
 */
using UnityEngine;

public class ParkBackGround : MonoBehaviour
{
	public GameObject skyObject;
	
	float m_time;
	float m_delay;

	void Awake(){
		m_delay = 1f/180f;
	}
	// Update is called once per frame
	void LateUpdate ()
	{
		skyObject.transform.rotation *= Quaternion.AngleAxis(Mathf.PI*2f * Time.deltaTime * m_delay * Mathf.Rad2Deg, Vector3.forward);
	}
}
