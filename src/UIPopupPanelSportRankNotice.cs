/*
 * Shows the current sport's league heading and icon, the top three players and a three-row window
 * around the player's own rank. Each slot is looked up by its one-based position in the sport
 * ranking and hidden when no entry exists there.
 */
using UnityEngine;
using static CommonDefine;

public class UIPopupPanelSportRankNotice : UIPopupPanel
{
	public UISprite spriteSport = null;
	
	public UILabel labelSport1 = null;
	public UILabel labelSport2 = null;
	
	public SportRankNoticeSlot sportRankTop1 = null;
	public SportRankNoticeSlot sportRankTop2 = null;
	public SportRankNoticeSlot sportRankTop3 = null;
	
	public SportRankNoticeSlot sportRankMy1 = null;
	public SportRankNoticeSlot sportRankMy2 = null;
	public SportRankNoticeSlot sportRankMy3 = null;
	
	/// <summary>
	/// Time at which the notice has been shown for palyTime seconds, measured on TimeHelper.time
	/// from OnIn.
	/// </summary>
	float m_playTime = 0f;
		
	public float palyTime = 2f;
	
	protected override void OnIn(bool isFirstCall)
	{
		Game currentGame = GameData.Instance.CurrentGame;
		string gameName = Localization.instance.Get(currentGame.ToString());
		
		labelSport1.text = Localization.instance.Get("Winter_Sport_League", gameName);
		labelSport2.text = Localization.instance.Get("Winter_Sport_League_Eng", gameName);
		
		spriteSport.spriteName = CommonSpriteName.GetSportMainIcon(currentGame);
		spriteSport.MakePixelPerfect();
		
		InitTopRankSlot();
		InitMyRankSlot();
		
		m_playTime = TimeHelper.time + palyTime;
	}
	
	protected override void OnUpdate()
	{
		if(TimeHelper.time >= m_playTime)
		{
		}
	}
	
	private void InitTopRankSlot()
	{
		SetSportSlotInfo(1, ref sportRankTop1);
		SetSportSlotInfo(2, ref sportRankTop2);
		SetSportSlotInfo(3, ref sportRankTop3);
	}
	
	private void InitMyRankSlot()
	{
		int myRank = RankManager.Instance.GetMySportRank(GameData.Instance.CurrentGame);
		int topCount = myRank - 1;
		int promotionCount = myRank + 1;
		
		// Rank 1 shows ranks 1 to 3; any other rank keeps the player in the middle, so rank 5
		// shows 4, 5 and 6.
		if(myRank == 1)
		{
			SetSportSlotInfo(myRank, ref sportRankMy1);
			SetSportSlotInfo(myRank + 1, ref sportRankMy2);
			SetSportSlotInfo(myRank + 2, ref sportRankMy3);
		}
		else
		{
			SetSportSlotInfo(myRank - 1, ref sportRankMy1);
			SetSportSlotInfo(myRank, ref sportRankMy2);
			SetSportSlotInfo(myRank + 1, ref sportRankMy3);
		}		
	}
	
	private void SetSportSlotInfo(int rank, ref SportRankNoticeSlot rankNoticeSlot)
	{
		RankInfo info = GetRankInfoByRank(rank);
		
		// A missing entry hides the slot, so the slot is filled only when a RankInfo was found.
		if(info == null)
			rankNoticeSlot.SetActive(false);
		else
			rankNoticeSlot.SetActive(true);
		
		if(rankNoticeSlot._activeSelf)
			rankNoticeSlot.Play(info.name, rank, info.score, info.profileUrl, info.charID, info.isMe);
	}
	
	private RankInfo GetRankInfoByRank(int rank)
	{
		// Walks the list counting from 1, so rank 0, a negative rank or one past the end returns
		// null; a rank of 0 from GetMySportRank would leave only the third slot shown.
		int curRank = 1;
		RankInfo[] rankInfos = RankManager.Instance.GetSportRanks(GameData.Instance.CurrentGame);
		foreach(RankInfo rankInfo in rankInfos)
		{
			if(rank == curRank)
				return rankInfo;
			
			curRank++;
		}
		
		return null;
	}
}
