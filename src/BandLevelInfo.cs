/*
 * Stores one band level's score and coin bonus rates, the points needed for the next level, the
 * achievements it opens, and a reward that is set after construction.
 */
using System.Collections.Generic;

public class BandLevelInfo
{
	public BandLevelInfo(float scoreBonus, float coinBonus, int nextLevelPoint, int[] arrayOpenAchievement)
	{
		m_scoreBonus = scoreBonus;
		m_coinBonus = coinBonus;
		m_nextLevelPoint = nextLevelPoint;
		
		// The achievement IDs are copied into an internal list; a null array throws
		// ArgumentNullException.
		m_listOpenAchievement.AddRange(arrayOpenAchievement);
	}
	public void SetRewardItemId(CommonDefine.GiftItemID rewardItemId, int rewardAmount)
	{
		m_rewardItemId = rewardItemId;
		m_rewardAmount = rewardAmount;
	}

	// Property
	public float ScoreBonusView
	{
		get
		{
			// Rates are stored as fractions, so a rate of 0.15 is shown as 15.
			return ScoreBonus * 100.0f;
		}
	}
	public float CoinBonusView
	{
		get
		{
			return CoinBonus * 100.0f;
		}
	}
	public float ScoreBonus
	{
		get
		{
			return m_scoreBonus;
		}
	}
	public float CoinBonus
	{
		get
		{
			return m_coinBonus;
		}
	}
	public int NextLevelPoint
	{
		get
		{
			return m_nextLevelPoint;
		}
	}
	public CommonDefine.GiftItemID RewardItemId
	{
		get
		{
			return m_rewardItemId;
		}
	}
	public int RewardAmount
	{
		get
		{
			return m_rewardAmount;
		}
	}
	public int[] OpenAchievement
	{
		get
		{
			// Returns a new array on each call, so callers cannot change the stored list.
			return m_listOpenAchievement.ToArray();
		}
	}

	// Private
	private float m_scoreBonus;
	private float m_coinBonus;
	private int m_nextLevelPoint;
	private CommonDefine.GiftItemID m_rewardItemId;
	private int m_rewardAmount;
	private List<int> m_listOpenAchievement = new List<int>();
}
