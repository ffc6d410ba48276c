/*
 * Schedules the bonus balloon: NextItem sets a random next spawn time, IsItemTime reports when it
 * is due, and DoItem shows Balloon at a random BalloonPositions entry.
 */
using UnityEngine;

public class BalloonManager : MonoBehaviour
{
	public BalloonBase Balloon = null;
	public Transform[] BalloonPositions = null;
	
	protected float m_fNextItemTime = 0.0f;
	
	// Use this for initialization
	void Awake()
	{
		m_fNextItemTime = 0.0f;
	}
	
	public virtual void NextItem(float time)
	{
		m_fNextItemTime = time + MakeNextItemTimeDelay();
	}

	public void DoItem()
	{
		Balloon.Show (BalloonPositions[Random.Range(0, BalloonPositions.Length)].position);
	}
	
	public bool IsItemTime(float time)
	{
		return (0 < m_fNextItemTime) && (time >= m_fNextItemTime);		
	}
	
	protected float MakeNextItemTimeDelay()
	{
		 float BonusProb = Mathf.Clamp(0.1f, 0.1f, 0.5f); // 0 ~ 1
        float prob = Random.Range(0f, 1f); // 0 ~ 1
        // Clamp gives 0.1, so round is 1 to 11; prob 0.37 gives 4 and a delay of 20.
        int round = (int)(prob / BonusProb) + 1;
        return round * 5;
	}
}
