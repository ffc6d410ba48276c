/*
 * Drives one mini-game session as a state machine. SetGameSystemBase and InitGame wire the system,
 * the pause popup and the time and count limits. ReadyGame, PlayGame, PauseGame/ResumeGame and
 * EndGame then move through GameState values via ChangeState. EndGame may grant an extra phase
 * (added time, final fever or final chance) that resumes play; otherwise entering Finish stops
 * timing, stores results and reports them to the server by mode. The server reply is parsed in
 * FinishGameCallback into account, friend, rank, event and challenge data before the state becomes
 * Result. Subclasses supply the On* hooks and PlayCoin.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public abstract class GameBase : MonoBehaviour
{
	public enum GameState
	{
		None,
		Ready,
		Play,
		Pause,
		Finish,
		FinalChance,
		Result,
		Exit
	}

	public ItemManager itemManager;

	public UIPopupPanelPause	uiPopupPanelPause			= null;
	public UIPopupPanel			uiPopupPanelChallengeStart	= null;
	public UIPopupPanel			uiPopupPanelReadyGo			= null;
	public UIPopupPanel			uiPopupPanelFinish			= null;
	public UIPopupPanel[]		uiPopupTutorials			= null;
	public UIPopupPanel			uiPopupPanelTournamentResult= null;
	public UIPopupPanel			uiPopupPanelChallengeResult	= null;
	public UIPopupPanel			uiPopupPanelFinalFever		= null;
	public UIPopupPanelFinalChance	uiPopupPanelFinalChance	= null;
	public UIIngameLastTimeUp	uiPopupPanelTimeAdd			= null;
	
	/// <summary>
	/// Updated only in ChangeState, which copies the current state here before replacing it.
	/// </summary>
	private GameState m_prevGameState;
	private GameState m_curGameState				= GameState.None;
	/// <summary>
	/// Both limit objects are created in InitGame; until then the properties below fall back to
	/// defaults.
	/// </summary>
	private LimitGameTimer m_limitGameTimer			= null;
	private LimitGameCount m_limitGameCount			= null;
	/// <summary>
	/// Set through SetGameSystemBase; ReadyGame and EndGame use it without a null check, so it must
	/// be set before them, while PlayGame checks for null.
	/// </summary>
	private GameSystemBase m_gameSystemBase			= null;
		
	public GameState CurrentGameState
	{
		get { return m_curGameState; }
	}
	public GameState PrevGameState
	{
		get { return m_prevGameState; }
	}
		
	void OnGUI ()
	{
	}
		
	/// <summary>
	/// Must run before any flow method, since the timer and counter it creates are used by
	/// PlayGame, PauseGame, ResumeGame and the final phases.
	/// </summary>
	public void InitGame()
	{
		uiPopupPanelPause.onRestart		= PauseRestartButton;
		uiPopupPanelPause.onResume		= PauseResumeButton;
		uiPopupPanelPause.onMainmenu	= PauseMainmenuButton;
		
		m_limitGameTimer = new LimitGameTimer();
		m_limitGameTimer.SetLimitTime(GetLimitTime());

		m_limitGameCount = new LimitGameCount();
		// GetLimitCount always returns 0, so the counter is always given a zero limit here.
		m_limitGameCount.SetLimitCount(GetLimitCount());
	}
	
	public void SetGameSystemBase(GameSystemBase gameSystemBase)
	{
		m_gameSystemBase = gameSystemBase;
	}
	
	/// <summary>
	/// OnReadyGame runs after the state is already Ready, so OnChangeState(Ready) has fired before
	/// it.
	/// </summary>
	public void ReadyGame()
	{
		ChangeState(GameState.Ready);
			
		OnReadyGame();

		// The passive time buff is added straight to the limit timer, and its amount is shown in
		// the time-add popup.
		if(m_gameSystemBase.IsPassiveBuffTimeUp() == true)
		{
			//시간연장권 아이템처럼 쓰면 됩니다.
			AddTime(CommonDefine.passive_buff_timeupbonusSec);
			uiPopupPanelTimeAdd.Play((int)CommonDefine.passive_buff_timeupbonusSec);
			UIPopupPanelManager.Play(uiPopupPanelTimeAdd);
		}
		
	}
	
	public void PlayGame()
	{
		m_limitGameTimer.Play();
		ChangeState(GameState.Play);
		
		if(m_gameSystemBase != null)
		{
			m_gameSystemBase.PlayGame();
		}

		OnPlayGame();
	}
	
	public abstract void PlayCoin();

	/// <summary>
	/// Ignored in Guest mode and in any state other than Play, so a second pause does nothing.
	/// </summary>
	public void PauseGame()
	{
		if (GameData.Instance.CurrentGameMode == GameData.GameMode.Guest)
			return;
		
		if (m_curGameState != GameState.Play)
			return;
		
		UIPopupPanelManager.PlayPopup(uiPopupPanelPause);
		
		m_limitGameTimer.Pause();
		ChangeState(GameState.Pause);		
		TimeHelper.Pause();
		
		OnPauseGame();
	}
	
	/// <summary>
	/// Has no state check: it is the resume path for the pause popup and for every final phase, and
	/// always sets the state to Play.
	/// </summary>
	public void ResumeGame()
	{
		m_limitGameTimer.Resume();
		TimeHelper.Resume();
		ChangeState(GameState.Play);
		
		OnResumeGame();		
	}
	
	/// <summary>
	/// Checks in fixed priority: a triathlon event finishes at once, then server-granted recovery
	/// time, then final fever, then final chance. Only when none applies does it enter Finish and
	/// call OnEndGame, which therefore runs after FinishGame.
	/// </summary>
	public void EndGame()
	{
		float recoveryTime = m_gameSystemBase.GetFinalTimeUp();
		
		if ( TriathlonManager.Instance.IsEventOn == true ) 
		{
			ChangeState(GameState.Finish);
		}
		else if ( recoveryTime > 0 )
		{
			FinalTime(recoveryTime);   
		}
		else if(true == m_gameSystemBase.IsFinalFever())
		{
			FinalFever();
		}
		else if(true == m_gameSystemBase.IsFinalChance())
		{
			// Entering FinalChance makes ChangeState call FinalChance, which opens the offer
			// popup.
			ChangeState(GameState.FinalChance);
		}
		else
		{
			ChangeState(GameState.Finish);	
			OnEndGame();
		}
	}
	
	/// <summary>
	/// Restart and main menu both return to the Mainmenu scene; restart first sets the next menu to
	/// Character and calls GameData.ReStart.
	/// </summary>
	public void ExitGame(bool isRestart)
	{
		m_limitGameTimer.Stop();
		ChangeState(GameState.Exit);
		
		TimeHelper.Reset();
		OnExitGame();
		
		if (isRestart == true)
		{
			Mainmenu.NextMenuType = Mainmenu.MenuType.Character;
			GameData.Instance.ReStart();
		}

		SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
	}

	/// <summary>
	/// The pause on the timer and TimeHelper is lifted again in the same call, because
	/// PlayFinalFever ends with ResumeGame.
	/// </summary>
	protected void FinalFever()
	{
		m_limitGameTimer.Pause();
		TimeHelper.Pause();
		UIPopupPanelManager.Play(uiPopupPanelFinalFever);
		PlayFinalFever();
	}
	/// <summary>
	/// The popup shows the time truncated to whole seconds, while the full float goes to
	/// PlayFinalTime.
	/// </summary>
	protected void FinalTime(float time)
	{
		m_limitGameTimer.Pause();
		TimeHelper.Pause();
		
		uiPopupPanelTimeAdd.Play((int)time);
		
		UIPopupPanelManager.Play(uiPopupPanelTimeAdd);
		PlayFinalTime(time);
	}

	protected void FinalChance()
	{
		m_limitGameTimer.Pause();
		TimeHelper.Pause();

		// The popup receives the scores plus PlayFinalChance and EndGame as callbacks; the second
		// one reruns the whole priority chain in EndGame.
		uiPopupPanelFinalChance.Init(m_gameSystemBase.ResultScore, m_gameSystemBase.ResultScoreBonus, PlayFinalChance, EndGame);
		UIPopupPanelManager.PlayPopup(uiPopupPanelFinalChance);
	}
	
	private void PlayFinalFever()
	{
		m_gameSystemBase.PlayFinalFever();
		OnPlayFinalFever();
		ResumeGame();
	}
	
	private void PlayFinalTime(float time)
	{
		m_gameSystemBase.PlayFinalTime(time);
		ResumeGame();
	}

	private void PlayFinalChance(float time)
	{
		m_gameSystemBase.PlayFinalChance(time);
		ResumeGame();
	}

	/// <summary>
	/// Panels are passed in order: challenge start (Challenge mode only), the tutorials (only while
	/// the tutorial option is on for this game, which is then marked played), then Ready-Go.
	/// </summary>
	protected virtual void PlayReadyPopupPanel()
	{
		if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
			UIPopupPanelManager.Play(uiPopupPanelChallengeStart);
		
		if (OptionManager.Instance.IsPlayTutorial(GameData.Instance.CurrentGame))
		{
			foreach(UIPopupPanel uiTutorial in uiPopupTutorials)
			{
				UIPopupPanelManager.Play(uiTutorial);
			}
			
			OptionManager.Instance.PlayTutorial(GameData.Instance.CurrentGame);
		}
		
		UIPopupPanelManager.Play(uiPopupPanelReadyGo);
	}
	
	/// <summary>
	/// Finish popup first, then the challenge result in Challenge mode or the tournament result in
	/// every other mode.
	/// </summary>
	protected virtual void PlayFinishPopupPanel()
	{
		UIPopupPanelManager.Play(uiPopupPanelFinish);
		
		if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
			UIPopupPanelManager.Play(uiPopupPanelChallengeResult);			
		else
			UIPopupPanelManager.Play(uiPopupPanelTournamentResult);
	}
	
	/// <summary>
	/// Entry actions run before the OnChangeState hook. Entering Finish runs FinishGame, which can
	/// call ChangeState(Result) from inside this call, so OnChangeState(Result) then fires before
	/// OnChangeState(Finish) and the state ends as Result.
	/// </summary>
	protected void ChangeState(GameState state)
	{
		m_prevGameState = m_curGameState;
		m_curGameState = state;

		switch(state)
		{
			case GameState.FinalChance:
				FinalChance();
				break;
			case GameState.Finish:
				FinishGame();
				break;
		}
		
		OnChangeState(state);
	}
	
	protected virtual void OnChangeState(GameState state)
	{}
	
	private float GetLimitTime()
	{
		return CommonDefine.GetLimitTime(GameData.Instance.CurrentGame);
	}
	
	private int GetLimitCount()
	{
		return 0;
	}
	
	/// <summary>
	/// Stops timing and records the end-game figures, then reports by mode. A triathlon event
	/// finishes locally, Default and Challenge modes send the result to the server and continue in
	/// FinishGameCallback, and any other mode goes straight to Result.
	/// </summary>
	private void FinishGame()
	{
		m_limitGameTimer.Stop();
		TimeHelper.Reset();

		// The third argument is the part of ResultScore above GameScore.
		GameData.Instance.SetEndGameInfo(GameData.Instance.CurrentGame, m_gameSystemBase.ResultScore, m_gameSystemBase.ResultScore - m_gameSystemBase.GameScore, m_gameSystemBase.ResultScoreBonus, m_gameSystemBase.CurrentGameExp, m_gameSystemBase.TotalGameMoney);
		GoogleAnalyticsManager.Instance.FinishGame();
		
		//토너먼트일때
		if ( TriathlonManager.Instance.IsEventOn ==  true )
		{
			TriathlonFinishGameCallback(true , 0 , string.Empty);
			return;
		}
		
		switch(GameData.Instance.CurrentGameMode)
		{
			case GameData.GameMode.Default:
			{
				//서포터 설정
				SupporterInfo supporterInfo = SupporterManager.Instance.CurrentGameSupporter;
				bool isSupporterFriend = (supporterInfo != null) && supporterInfo.IsFriend;
				// The supporter's UID is sent only when a supporter exists and is a friend;
				// otherwise false and an empty string are sent.
				string sFacebookID = isSupporterFriend ? supporterInfo.UID : string.Empty;
				
				CSApi.Instance.FinishGame(GameData.Instance.GameToken, GameData.Instance.CurrentGame, (int)GameData.Instance.LastGameScore, (int)GameData.Instance.LastGameExp, m_gameSystemBase.TotalGameMoney, isSupporterFriend, sFacebookID, m_gameSystemBase.SolteLorEventItemCount, m_gameSystemBase.PumpkinEventItemCount, m_gameSystemBase.CandyEventItemCount, m_gameSystemBase.ChristmasEventItemCount, FinishGameCallback);
				break;
			}
			case GameData.GameMode.Challenge:
			{
				//서포터 설정
				SupporterInfo supporterInfo = SupporterManager.Instance.CurrentGameSupporter;
				
				// These defaults are sent when no challenge is being played.
				CommonDefine.ChallengeType challengeType	= CommonDefine.ChallengeType.None;
				int challengeID								= -1;
				int challengeKey							= -1;
				string playerUID							= "Unknown";

				if (ChallengeManager.Instance.PlayChallenge != null)
				{
					challengeType	= ChallengeManager.Instance.PlayChallenge.Type;
					challengeID		= ChallengeManager.Instance.PlayChallenge.ChallengeID;
					playerUID		= ChallengeManager.Instance.PlayChallenge.PlayerUID;
					challengeKey	= ChallengeManager.Instance.ChallengeKey;
				}
				
				bool isSupporterFriend = (supporterInfo != null) && supporterInfo.IsFriend;
				string sFacebookID = isSupporterFriend ? supporterInfo.UID : string.Empty;
				float lastChallengeBonusScore = GameData.Instance.LastGameScoreBonus * 1000f;
				// Adding 0.1 before flooring absorbs float error: a bonus of 1.234 can scale to
				// 1233.9999, which becomes 1234.0999 and floors to 1234 instead of 1233.
				int nlastChallengeBonusScore = Mathf.FloorToInt(lastChallengeBonusScore + 0.1f);
				
				CSApi.Instance.FinishGameChallenge(GameData.Instance.GameToken, GameData.Instance.CurrentGame, (int)GameData.Instance.LastGameScore, nlastChallengeBonusScore, (int)GameData.Instance.LastGameExp, m_gameSystemBase.TotalGameMoney, FriendManager.Instance.GetGameFriendUIDs(), isSupporterFriend, sFacebookID, m_gameSystemBase.SolteLorEventItemCount, m_gameSystemBase.PumpkinEventItemCount, m_gameSystemBase.CandyEventItemCount, m_gameSystemBase.ChristmasEventItemCount, challengeType, challengeID, playerUID, challengeKey, FinishGameCallback);
				break;
			}
			default:
			{
				// Modes without a server report skip straight to Result.
				ChangeState(GameState.Result);
				break;
			}
		}
	}
	
	public void AddTime(float time)
	{
		m_limitGameTimer.AddLimitTime(time);
	}
	
	public void PlayRound()
	{
		m_limitGameCount.PlayRound();
	}
	
	/// <summary>
	/// On failure it goes to Result with no local data updated. On success it snapshots both ranks,
	/// applies every part of the response, recomputes ranks, rolls a hot deal and only then enters
	/// Result.
	/// </summary>
	public void FinishGameCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(false == isSuccess)
		{
			ChangeState(GameState.Result);
			return;
		}

		int beforeTotalRank = RankManager.Instance.GetMyTotalRank();
		int beforeSportRank = RankManager.Instance.GetMySportRank(GameData.Instance.CurrentGame);
		
		
		//Deserialize JSON
		var dictJson = (Dictionary<string, object>) MiniJSON.Json.Deserialize(responseData);
		float exp = (float)System.Convert.ToDouble(dictJson["a04"]);
		int level = System.Convert.ToInt32(dictJson["a85"]);
		int gamemoney = System.Convert.ToInt32(dictJson["a74"]);
		float bestScore = (float)System.Convert.ToDouble(dictJson["a12"]);
		float weeklyBestScore = (float)System.Convert.ToDouble(dictJson["a13"]);

		AccountManager.Instance.FinishGame(GameData.Instance.CurrentGame, GameData.Instance.LastGameScore, bestScore, weeklyBestScore, level, exp, gamemoney);
		
		if(dictJson.ContainsKey("a76"))
		{
			int gift = System.Convert.ToInt32(dictJson["a76"]);
			AccountManager.Instance.ChangeGiftPoint(gift);
		}
		
		//Set GameFriendsInfo
		if(dictJson.ContainsKey("FriendsScore"))
		{
			List<object> listFriendsInfoJson = (List<object>)dictJson["FriendsScore"];
			foreach(object friendInfoJson in listFriendsInfoJson)
			{
				Dictionary<string, object> friendInfo = (Dictionary<string, object>)friendInfoJson;
				string UID = System.Convert.ToString(friendInfo["UID"]);
				float friendWeeklyBestScore = (float)System.Convert.ToDouble(friendInfo["a91"]);
				float friendSportWeeklyBestScore = (float)System.Convert.ToDouble(friendInfo["a92"]);
				
				FriendManager.Instance.SetGameFriendSportScore(GameData.Instance.CurrentGame, UID, friendWeeklyBestScore, friendSportWeeklyBestScore);
			}
		}
		
		if(dictJson.ContainsKey("v03"))
		{
			bool isOpenSendGiftPopup = System.Convert.ToBoolean(dictJson["v03"]);
			
			if(isOpenSendGiftPopup && dictJson.ContainsKey("b15") && dictJson.ContainsKey("b35"))
			{
				CommonDefine.GiftItemID giftItemID = (CommonDefine.GiftItemID)System.Convert.ToInt32(dictJson["b15"]);
				int giftItemCount = System.Convert.ToInt32(dictJson["b35"]);
				
				AccountManager.Instance.SetLastGameSendGiftItemID(giftItemID, giftItemCount);
			}
		}
		
		if(dictJson.ContainsKey("x14"))
		{
			var listPrizeJson = (List<object>)dictJson["x14"];
			
			foreach(object prize in listPrizeJson)
			{
				Dictionary<string, object> prizeDict = (Dictionary<string, object>)prize;
				CommonDefine.GiftItemID giftItemID = (CommonDefine.GiftItemID)System.Convert.ToInt32(prizeDict["a56"]);
				int giftItemCount = System.Convert.ToInt32(prizeDict["b13"]);
				int personal = System.Convert.ToInt32(prizeDict["b14"]);
				
				// A game-money prize takes the gamemoney value read above instead of the prize's
				// own count.
				if(giftItemID == CommonDefine.GiftItemID.GameMoney)
				{
					giftItemCount = gamemoney;
				}
				
				AccountManager.Instance.SetLevelUpReward(giftItemID, giftItemCount, personal);
			}
		}

		if(AccountManager.Instance.SolteLorEvent.isShowEvent == true)
		{
			// Read only while the event is shown, and then without a presence check.
			bool showEventMessageBox = System.Convert.ToBoolean(dictJson["popup05"]);
			AccountManager.Instance.SolteLorEvent.SetShowEventMessageBox(showEventMessageBox);
		}

		// The presence of a33 alone turns the last-week view on; the reward and remaining-time
		// keys inside are read without checks.
		AccountManager.Instance.SetViewLastWeekRank(dictJson.ContainsKey("a33"));
		if( AccountManager.Instance.IsViewLastWeekRank )
		{
			AccountManager.Instance.ClearLastWeekRankInfo();
			
			// If either list is missing, last week's rank is not shown, as at login.
			if( !dictJson.ContainsKey("a67") || !dictJson.ContainsKey("a68") )
				AccountManager.Instance.SetViewLastWeekRank(false);
			else
			{
			
			int goldReward = System.Convert.ToInt32(dictJson["w39"]);
			int silverReward = System.Convert.ToInt32(dictJson["w41"]);
			int bronzeReward = System.Convert.ToInt32(dictJson["w43"]);
			AccountManager.Instance.SetMedalReward(goldReward, silverReward, bronzeReward);
			
			int remainSec = System.Convert.ToInt32( dictJson["w06"] );
			RankManager.Instance.SetWeeklyTournamentRemainTime(remainSec);
			
			var listLastWeekPointJson = (List<object>)dictJson["a67"];
			
			foreach(var point in listLastWeekPointJson)
			{
				var lastWeekPointDic = (Dictionary<string, object>)point;
				int lastWBScore = System.Convert.ToInt32(lastWeekPointDic["a14"]);
				int rank = System.Convert.ToInt32(lastWeekPointDic["a15"]);
				// Entries of a67 are stored as the player's own records under the login UID, while
				// a68 entries below are added per friend UID.
				AccountManager.Instance.SetMyLastWeekRankInfo( new CommonDefine.LastWeekRankInfo( AccountManager.Instance.LoginInfo.UID , lastWBScore, rank, string.Empty, true ) );
			}

			var listLastWeekRankJson = (List<object>)dictJson["a68"];
			
			foreach(var friendRank in listLastWeekRankJson)
			{
				var friendRankDic = (Dictionary<string, object>)friendRank;
				string friendUID = System.Convert.ToString(friendRankDic["UID"]);
				int lastWBScore = System.Convert.ToInt32(friendRankDic["a14"]);
				int rank = System.Convert.ToInt32(friendRankDic["a15"]);
				AccountManager.Instance.AddLastWeekRankInfo( new CommonDefine.LastWeekRankInfo( friendUID, lastWBScore, rank, string.Empty, true ) );
			}
			}
			
		}

		if( dictJson.ContainsKey("ev62") )
		{
			bool isHalloween = System.Convert.ToBoolean(dictJson["ev62"]);

			if( isHalloween )
			{
				int pumpkinCount = 0;
				int candyCount = 0;

				if( dictJson.ContainsKey("a69") )
				{
					pumpkinCount = System.Convert.ToInt32(dictJson["a69"]);
				}
				if( dictJson.ContainsKey("a70") )
				{
					candyCount = System.Convert.ToInt32(dictJson["a70"]);
				}

				AccountManager.Instance.SetHalloween( pumpkinCount , candyCount );
			}

			// The flag is stored whether true or false; the counts stay 0 when their keys are
			// absent.
			AccountManager.Instance.SetIsHalloween(isHalloween);
		}
		
		FinishChallenge(dictJson);
		
		RankManager.Instance.UpdateSportRank(GameData.Instance.CurrentGame);
		RankManager.Instance.UpdateTotalRank();
				
		//get afterrank;
		int afterTotalRank = RankManager.Instance.GetMyTotalRank();
		int afterSportRank = RankManager.Instance.GetMySportRank(GameData.Instance.CurrentGame);
		// The gain is before minus after, clamped at 0: going from 10 to 7 gives 3, going from 5
		// to 8 gives 0.
		RankManager.Instance.LastUpdateTotalRankUp = Mathf.Max(beforeTotalRank - afterTotalRank, 0);
		RankManager.Instance.LastUpdateSportRankUp = Mathf.Max(beforeSportRank - afterSportRank, 0);
		
		MakeHotDeal();
		
		ChangeState(GameState.Result);
	}
	
	// 도전장 결과
	private void FinishChallenge(Dictionary<string, object> dictJson)
	{
		if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
		{
			bool setChallengeRankMonopoly = true;
			
			// 도전장 상대 선택 - 도전장 신규, 재전
			if (ChallengeManager.Instance.PlayChallenge.Type == CommonDefine.ChallengeType.NewChallenge ||
				ChallengeManager.Instance.PlayChallenge.Type == CommonDefine.ChallengeType.ReChallenge)
			{
				int				challengeID = System.Convert.ToInt32(dictJson["b65"]);
				CommonDefine.ChallengeState	challengeState = (CommonDefine.ChallengeState)System.Convert.ToInt32(dictJson["b54"]);
				string		challengePlayerUID = System.Convert.ToString(dictJson["b63"]);
				int			score = System.Convert.ToInt32(dictJson["a59"]);

				// In this branch the local LastGameScore comes before a59, whereas the accept
				// branch passes the server's b56 in that slot.
				ChallengeManager.Instance.EndChallengeGame(ChallengeManager.Instance.PlayChallenge.Type,
										   challengeID,
										   challengePlayerUID,
										   challengeState,
										   GameData.Instance.CurrentGame,
										   (int)GameData.Instance.LastGameScore,
										   score,
										   setChallengeRankMonopoly);
			}
			// 도전장 받는 쪽.
			else if (ChallengeManager.Instance.PlayChallenge.Type == CommonDefine.ChallengeType.Accept)
			{
				int				challengeID = System.Convert.ToInt32(dictJson["b65"]);
				string		challengePlayerUID = System.Convert.ToString(dictJson["b63"]);
				int			challengePlayerScore = System.Convert.ToInt32(dictJson["a59"]);

				int			 resultScore = System.Convert.ToInt32(dictJson["b56"]);

				int			  win = System.Convert.ToInt32(dictJson["b50"]);
				int			   draw = System.Convert.ToInt32(dictJson["b49"]);
				int			lose = System.Convert.ToInt32(dictJson["b51"]);

				setChallengeRankMonopoly = System.Convert.ToBoolean(dictJson["v12"]);

				ChallengeManager.Instance.EndChallengeGame(ChallengeManager.Instance.PlayChallenge.Type,
										   challengeID,
										   challengePlayerUID,
										   CommonDefine.ChallengeState.None,
										   GameData.Instance.CurrentGame,
										   resultScore,
										   challengePlayerScore,
										   setChallengeRankMonopoly);
				
				// Only the accepting side updates the stored win, draw and lose totals.
				AccountManager.Instance.LoginInfo.ChangeChallengeInfo(win, draw, lose);
			}
			
			GameData.Instance.SetEndChallengeInfo(setChallengeRankMonopoly);
		}
	}
	
	/// <summary>
	/// Called directly by FinishGame with success; clearing IsEventOn makes the next EndGame and
	/// FinishGame take the normal paths.
	/// </summary>
	public void TriathlonFinishGameCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(false == isSuccess)
		{
			ChangeState(GameState.Result);
			return;
		}
		TriathlonManager.Instance.IsEventOn = false;
		ChangeState(GameState.Result);
	}
	
	private void MakeHotDeal ()
	{
		CashShopInfoManager.Instance.MakeHotDeal();
	}
	
	private void PauseRestartButton()
	{
		ExitGame(true);
	}
	
	private void PauseResumeButton()
	{
		ResumeGame();
	}
	
	private void PauseMainmenuButton()
	{
		ExitGame(false);
	}
		
	/// <summary>
	/// Before InitGame these fall back to the configured limit or to zero.
	/// </summary>
	public float LimitTime
	{
		get { return m_limitGameTimer == null ? GetLimitTime() : m_limitGameTimer.LimitTime; }
	}
	
	public float RemainTime
	{
		get { return m_limitGameTimer == null ? 0 : m_limitGameTimer.RemainTime; }
	}

	public float CurrentTime
	{
		get { return m_limitGameTimer == null ? 0 : m_limitGameTimer.CurrentTime; }
	}

	public int LimitCount
	{
		get { return m_limitGameCount == null ? GetLimitCount() : m_limitGameCount.LimitCount; }
	}
	
	public int RemainCount
	{
		get { return m_limitGameCount == null ? 0 : m_limitGameCount.RemainCount; }
	}
	
	public int CurrentCount
	{
		get { return m_limitGameCount == null ? 0 : m_limitGameCount.CurrentCount; }
	}
	
	public bool IsPlaying
	{
		get { return m_curGameState == GameState.Play;  }
	}
	
	/// <summary>
	/// True only during Play, when the timer has a positive limit and no time left, or the counter
	/// has a positive limit and RemainCount is not above 0; a limit of zero disables that check.
	/// </summary>
	public bool IsGameOver
    {
		get
		{
        	return IsPlaying && (
				(m_limitGameTimer.LimitTime > 0 && m_limitGameTimer.RemainTime <= 0) ||
				(m_limitGameCount.LimitCount > 0 && !(m_limitGameCount.RemainCount > 0)));
		}
	}
	
	protected abstract void OnReadyGame();	
	protected abstract void OnPlayGame();
	protected abstract void OnPauseGame();
	protected abstract void OnResumeGame();
	protected abstract void OnEndGame();
	protected abstract void OnExitGame();
	protected virtual void OnPlayFinalFever() {}
	protected virtual bool OnEndFinalFever() { return true; }		
}
