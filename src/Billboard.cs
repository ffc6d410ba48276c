/*
 * Rotates this object each frame by the target camera's rotation, keeping only the axes whose
 * flags are set, on top of the rotation it held at Awake.
 */
using UnityEngine;

public class Billboard : MonoBehaviourObject {

	//--------------------------------------------------
	// 멤버 변수
	//--------------------------------------------------
	public Camera	m_TargetCamera;
	
	public bool		m_isRotationX	= false;
	public bool		m_isRotationY	= false;
	public bool		m_isRotationZ	= false;

	private Vector3 			m_Rotation;
	private Quaternion			m_AwakeRotation;


	//--------------------------------------------------
	// 평션
	//--------------------------------------------------
	void Awake () {
		if(m_TargetCamera == null) m_TargetCamera = Camera.main;

		m_AwakeRotation	= _rotation;
	}
	
	void LateUpdate () {
		m_Rotation	= m_TargetCamera.transform.rotation.eulerAngles; // 카메라의 rotation으로 회전

		if(m_isRotationX == false)	m_Rotation.x	= 0.0f;
		if(m_isRotationY == false)	m_Rotation.y	= 0.0f;
		if(m_isRotationZ == false)	m_Rotation.z	= 0.0f;

		// The Awake pose is turned by the filtered camera angles. For example, with only Y enabled
		// and a camera yaw of 30, the object ends up 30 degrees about Y from its starting pose.
		_rotation	= Quaternion.Euler (m_Rotation) * m_AwakeRotation;
	}
}
