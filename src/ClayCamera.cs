/*
 * Shakes the camera around the local pose saved in Awake. CollisionShake chooses a shake direction
 * and starts m_shaking, and LateUpdate turns its current strength into an up offset and a tilt
 * around that direction. Each frame the transform is rebuilt from the saved pose.
 */
using UnityEngine;

public class ClayCamera : MonoBehaviourObject 
{
	private float m_explosion;
	
	private Misc.Shaking m_shaking;

	private Quaternion m_saveRotation = Quaternion.identity;
	private Vector3 m_savePosition = Vector3.zero;
	private Vector3 m_shakeDir = Vector3.forward;

	void Awake()
	{
		m_shaking.Initialize();
		
		m_saveRotation = _transform.localRotation;
		m_savePosition = _transform.localPosition;
	}
	
	void LateUpdate()
	{
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		
		if (m_shaking.Update(Time.deltaTime))
		{
			// The offset is strength × direction length × 0.016 along local up, and the tilt is
			// strength × direction length degrees.
			pos = transform.localRotation * Vector3.up * m_shaking.currStrength * m_shakeDir.magnitude * 0.016f;
			rot *= Quaternion.AngleAxis(m_shaking.currStrength * m_shakeDir.magnitude, transform.rotation * m_shakeDir.normalized);
		}
		
		_transform.localPosition = m_savePosition + pos;
		_transform.localRotation = m_saveRotation * rot;
	}
	
	public void CollisionShake(float angle, float _power)
	{
		// A zero angle shakes sideways with length _power; a negative angle shakes forward, and a
		// positive one backward, both three times longer. For example, _power 2 with angle −1
		// gives a length of 6.
		m_shakeDir = Vector3.right * _power;

		if (angle<0f)
		{
			m_shakeDir = Vector3.forward * _power * 3f;
		}
		else if (angle>0f)
		{
			m_shakeDir = -Vector3.forward * _power *3f;
		}

		m_shaking.Play(10f, 1f, false);
	}
}
