/*
 * Runs the short track scene. Start initializes the game, binds the ShortTrackGameSystem singleton
 * and enters the ready state, and Update then runs the step for the current state. The ready step
 * waits for the popup panels before starting play. The play step ends the game on game over and
 * drives item and balloon timing through the two managers.
 */
using UnityEngine;

public class ShortTrackMainGame : GameBase
{
	public ShortTrackUI	shortTrackUI;
	public BalloonManager balloonManager;
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// 초기화 및 시작
	/////////////////////////////////////////////////////////////////////////////////////////
	void Start()
	{
		InitGame();
		ShortTrackGameSystem.Instance.Init( this );
		SetGameSystemBase( ShortTrackGameSystem.Instance );
		ReadyGame();
		
		if ( Application.targetFrameRate != CommonDefine.applicationFrameLate )
			Application.targetFrameRate = CommonDefine.applicationFrameLate;
		
		shortTrackUI.Init();
	}
	
	
	void Update()
	{
		if ( CurrentGameState == GameState.Ready )
		{
			UpdateReady();
		}
		
		if ( CurrentGameState == GameState.Play )
		{
			UpdatePlay();
		}
	}
	
	// 레디 상태
	private void UpdateReady()
	{
		if ( UIPopupPanelManager.IsProcessed == true )
		{
			PlayGame();
		}
	}
	
	// 플레이 상태
	private void UpdatePlay()
	{
		// Game over latches IsTimeOver, and OnResumeGame clears it again.
		if ( ShortTrackGameSystem.Instance.IsTimeOver == false && IsEndPlay() == true )
		{
			ShortTrackGameSystem.Instance.IsTimeOver = true;
		}
		
		if ( ShortTrackGameSystem.Instance.IsTimeOver == true )
		{
			EndGame();
			// Track and camera finish only once the game system has stopped playing.
			if ( ShortTrackGameSystem.Instance.IsPlaying == false )
			{
				ShortTrackGameSystem.Instance.TrackManager.Finish();
				ShortTrackGameSystem.Instance.CameraMain.Finish();
			}
		}

		// A pending item is applied first, then the next item time is scheduled and the pending
		// flag cleared.
		if ( itemManager.IsDoItem )
		{
			DoItem( itemManager.DoItemType );
			itemManager.NextItem( CurrentTime );
			itemManager.ItemDone();
		}
		if ( itemManager.IsItemTime( CurrentTime ) )
		{
			ShortTrackGameSystem.Instance.IsItemBox = true;
			itemManager.NextItem( CurrentTime );
		}
		if ( balloonManager.IsItemTime( CurrentTime ) )
		{
			ShortTrackGameSystem.Instance.IsBalloon = true;
			balloonManager.NextItem( CurrentTime );
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// 유틸리티 함수
	/////////////////////////////////////////////////////////////////////////////////////////
	// 게임오버 조건 계산하기
	private bool IsEndPlay()
	{
		return IsGameOver;
	}

	void DoItem( CommonDefine.ItemType itemType )
	{
		if ( itemType == CommonDefine.ItemType.AddCoin )
		{
			PlayCoin();
		}

		ShortTrackGameSystem.Instance.DoItem( itemType );

		if ( shortTrackUI != null )
			shortTrackUI.PlayItem( itemType );
	}
	
	protected override void OnReadyGame()
	{
		PlayReadyPopupPanel();
	}
	
	protected override void OnPlayGame()
	{
		// Both item timers count from time 0 when play begins.
		itemManager.NextItem( 0 );
		balloonManager.NextItem( 0 );
	}
	
	protected override void OnPauseGame()
	{

	}
	
	protected override void OnResumeGame()
	{
		ShortTrackGameSystem.Instance.IsTimeOver = false;
	}
	
	protected override void OnEndGame()
	{

	}
	
	protected override void OnExitGame()
	{

	}
	
	/////////////////////////////////////////////////////////////////////////////////////////
	// 팝업 패널 관련
	protected override void OnChangeState(GameState state)
	{

		if ( state == GameState.Result )
		{
			PlayFinishPopupPanel();
		}
	}
	
	public override void PlayCoin()
	{
		// DoItem calls this for the AddCoin item, raising the coin bonus counter by 9 before the
		// item is passed on.
		ShortTrackGameSystem.Instance.IsCoinBonus += 9;
	}
}
