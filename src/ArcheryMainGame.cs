/*
 * Drives an archery round loop on top of GameBase. Start sets up the shared ArcheryGameSystem
 * singleton, shows the ready popup and mounts the first arrow. Update then runs a ready phase
 * until the popup manager finishes, and a play phase every frame after that. During play it polls
 * flags on the singleton, some of them set by other objects such as the player, to start new
 * rounds, mark time over and end the game. It also triggers timed items through the item manager
 * and the item box.
 */
using UnityEngine;

//---------------------------------------------------------------------------------

//---------------------------------------------------------------------------------

public class ArcheryMainGame : GameBase 
{
	public ArcheryArrowManager archeryArrowManager;
	public ArcheryFollowCamera archeryFollowCamera;
	public ArcheryCamera archeryCamera;
	public ArcheryPlayer archeryPlayer;
	public ArcheryTarget archeryTarget;
	public ArcheryUI archeryUI;
	public ArcheryItemBox archeryItemBox;
	
	/// <summary>
	/// True until the first NextRound call, which wires the cameras, player and item box once
	/// before any arrow is mounted.
	/// </summary>
	private bool m_isFirstLoop;
	/// <summary>
	/// Last seen max-fever state; UpdatePlay compares it with the singleton each frame to catch the
	/// moment fever starts.
	/// </summary>
	private bool m_bCurrFever;

	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	void Start () 
	{
		InitGame();

		// The singleton is initialised and registered with the base class before ReadyGame runs.
		ArcheryGameSystem.Instance.Init(this);
		SetGameSystemBase(ArcheryGameSystem.Instance);
		
		m_isFirstLoop = true;
		// Snapshot taken here so that a fever already active at start is not treated as a change
		// in UpdatePlay.
		m_bCurrFever = ArcheryGameSystem.Instance.IsMaxFever;

		ReadyGame();

		if (Application.targetFrameRate != CommonDefine.applicationFrameLate)
			Application.targetFrameRate = CommonDefine.applicationFrameLate;

		// The UI is initialised before the first NextRound mounts an arrow.
		archeryUI.Init();
		NextRound();

	}

	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	void Update()
	{
		// Only the Ready and Play states do per-frame work; other states leave this loop idle.
		if (CurrentGameState == GameState.Ready)
			UpdateReady();

		if (CurrentGameState == GameState.Play)
			UpdatePlay();
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	void UpdateReady()
	{
		// Play starts once the popup manager reports its popups as processed, such as the ready
		// popup shown by OnReadyGame.
		if (UIPopupPanelManager.IsProcessed)
			PlayGame();
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	void UpdatePlay()
	{
		if (ArcheryGameSystem.Instance.NextRound)
		{
			// The flag is cleared before NextRound, so one request mounts at most one arrow.
			ArcheryGameSystem.Instance.NextRound = false;
			NextRound();
		}
		
		if (m_bCurrFever != ArcheryGameSystem.Instance.IsMaxFever)
		{
			m_bCurrFever = ArcheryGameSystem.Instance.IsMaxFever;
			// Only the change into max fever starts a round at once; leaving fever just updates
			// the snapshot.
			if (m_bCurrFever)
				NextRound();
		}

		// isTimeOver is set once, when the base class reports game over; OnResumeGame clears it
		// again.
		if (!ArcheryGameSystem.Instance.isTimeOver && IsEndPlay())
		{
			// 시간 종료.
			ArcheryGameSystem.Instance.isTimeOver = true;
		}

		if (ArcheryGameSystem.Instance.IsFinish)
		{
			EndGame();
		}


		// A collected item is applied, the next item time is scheduled from the current time, and
		// then the pending item is cleared.
		if (itemManager.IsDoItem)
		{
			DoItem(itemManager.DoItemType);
			itemManager.NextItem(CurrentTime);
			itemManager.ItemDone();
		}

		// When an item is due, the item box shows it and the schedule moves on; applying it waits
		// until IsDoItem is set.
		if (itemManager.IsItemTime(CurrentTime))
		{
			archeryItemBox.Play(CurrentTime);
			itemManager.NextItem(CurrentTime);
		}

		archeryItemBox.UpdateTime(CurrentTime);
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	void NextRound()
	{
		// One-time wiring: the camera is set up with the target, the player gets both cameras, and
		// the item box receives the positions of all target points.
		if (m_isFirstLoop)
		{
			m_isFirstLoop = false;
			archeryCamera.SetUp(archeryTarget);
			archeryPlayer.SetUp(archeryCamera, archeryFollowCamera);

			Vector3[] aPoint = new Vector3[archeryTarget.Points.Count];
			for (int i = 0; i < archeryTarget.Points.Count; ++i)
			{
				aPoint[i] = archeryTarget.Points[i].pos;
			}
			archeryItemBox.SetUp(aPoint);			
		}

		// A new arrow from the manager is mounted only when the bow holds none, so repeated
		// requests while an arrow is loaded do nothing.
		if (!archeryPlayer.IsArrow)
		{
			archeryFollowCamera.StopObject(false);
			archeryPlayer.StartObject(archeryArrowManager.NextRound());
		}
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	bool IsEndPlay()
	{
		return IsGameOver;
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	void DoItem(CommonDefine.ItemType itemType)
	{
		// Coin items also raise the coin bonus flag through PlayCoin before the system applies the
		// item; the UI call is skipped when no UI is assigned.
		if (itemType == CommonDefine.ItemType.AddCoin)
			PlayCoin();

		ArcheryGameSystem.Instance.DoItem(itemType);

		if(archeryUI != null)
			archeryUI.PlayItem(itemType);
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	protected override void OnReadyGame()
	{
		// show ready popup panel
		PlayReadyPopupPanel();
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	protected override void OnPlayGame()
	{
		// The item schedule starts from time zero when play begins.
		itemManager.NextItem(0);
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	protected override void OnPauseGame()
	{
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	protected override void OnResumeGame()
	{
		// Resuming clears the time-over flag, so UpdatePlay can set it again if the game is still
		// over.
		ArcheryGameSystem.Instance.isTimeOver = false;
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	protected override void OnEndGame()
	{
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	protected override void OnExitGame()
	{
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	protected override void OnChangeState(GameBase.GameState state)
	{
		// Only the Result state shows the finish popup.
		if (state == GameState.Result)
		{
			PlayFinishPopupPanel();
		}
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public override void PlayCoin()
	{
		// The coin bonus is kept as a flag on the game system singleton.
		ArcheryGameSystem.Instance.IsCoinBonus = true;
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
}
