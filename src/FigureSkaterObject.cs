using UnityEngine;

/// <summary>
/// A skating figure model placed under a skater; the skater starts its animation after a random
/// delay so that crowds do not move in step.
/// </summary>
public class FigureSkaterObject : MonoBehaviour
{
	private Animation m_skaterAnimation;

	/// <summary>
	/// The model's Animation (found under this object on first use).
	/// </summary>
	public Animation skaterAnimation
	{
		get
		{
			if(m_skaterAnimation == null)
			{
				m_skaterAnimation = GetComponentInChildren<Animation>();
			}
			return m_skaterAnimation;
		}
	}
}
