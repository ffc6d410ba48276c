using UnityEngine;

public class ParkMove : MonoBehaviour
{
	public delegate void OnFinish();

	private Bezier3 m_curve = new Bezier3();
	private float m_time;
	private float m_duration;
	private bool m_isPlay = false;
	private bool m_isHide = true;
	private OnFinish m_onFinish = null;

	/// <summary>
	/// Flies from start to end in time seconds, along a curve that arrives heading along endFront.
	/// The curve's control point lies back from end along endFront by curve times the distance.
	/// Each Play hides the object on arrival unless NoHide follows, and forgets the last callback.
	/// </summary>
	public void Play(Vector3 start, Vector3 end, Vector3 endFront, float curve, float time){
		m_curve.Set(start, end - endFront.normalized * (Vector3.Distance(start, end) * curve), end);
		m_duration = time;
		m_time = 0;
		m_isPlay = true;
		m_isHide = true;
		m_onFinish = null;

		transform.position = start;
	}

	public void PlayFunc(OnFinish func){
		m_onFinish = func;
	}

	public void NoHide(){
		m_isHide = false;
	}

	void Update(){
		if(!m_isPlay) return;

		m_time += Time.deltaTime;
		float t = (m_duration > 0) ? Mathf.Clamp01(m_time / m_duration) : 1f;

		Vector3 position = m_curve.GetVec3(t);
		Vector3 front = position - transform.position;
		if(front.magnitude > 0) transform.rotation = Quaternion.LookRotation(front);
		transform.position = position;

		if(t >= 1f){
			m_isPlay = false;
			if(m_isHide) gameObject.SetActive(false);
			if(m_onFinish != null) m_onFinish();
		}
	}
}
