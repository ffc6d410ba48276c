/*
 * Moves along a three-point Bezier curve over one second for the intro. UpdatePath advances the
 * time and returns true once it reaches 1, and GetPath samples the curve at the eased time.
 */
using UnityEngine;

public class ShortTrackIntroPath : MonoBehaviour
{
	public Transform[] m_introPoints;

	private float m_introTime;
	private Bezier3 m_introPath = new Bezier3();

	void Awake()
	{
		m_introTime = 0;
	}

	public bool UpdatePath( float deltaTime )
	{
		// Rebuilt from the point transforms on each call, so moved points are followed.
		m_introPath.Set(m_introPoints[0].position, m_introPoints[1].position, m_introPoints[2].position);
		m_introTime += deltaTime;
		if (m_introTime >= 1.0f) 
		{
			m_introTime = 1.0f;
			return true;
		}

		return false;
	}
	
	public Vector3 GetPath()
	{
		return m_introPath.GetVec3(Misc.easeInOutQuad(0, 1, m_introTime));
	}

	public void Reset()
	{
		m_introTime = 0;
	}
}
