/*
 * Holds the shared state of one short track run, reached through the Instance singleton. OnInit
 * sets the speed limit and multipliers. LateUpdate advances the sound cooldown timers, capped at 1
 * second, and the combo countdown, which AddPoint restarts on each take-out or crash. Speed and
 * game-step changes are clamped to ranges from ShortTrackDefine.
 */
using UnityEngine;

public class ShortTrackGameSystem : GameSystemBase
{
	public ShortTrackManager TrackManager;
	public ShortTrackPool ObjectPool;
	public ShortTrackPath TrackPath;
	public ShortTrackSkater Player;
	public ShortTrackCamera CameraMain;
	public GameObject ComboTimeObject;
	public UISlider ComboTime;

	public int CurrentGameStep { get; set; }
	public bool IsDragMode { get; set; }			// 좌우 드래그모드 아닐때 false

	public bool IsTimeOver { get; set; }
	public bool IsItemBox { get; set; }
	public bool IsBalloon { get; set; }
	public int IsCoinBonus { get; set; }

	public float FeverScore { get; set; }
	public float MaxSpeedUP { get; set; }
	public float TakeOutScoreUP { get; set; }

	private int m_prevGameStep;				// 게임 반복 시키기 위해 필요함
	private float m_maxSpeed;				// 최대 속도
	private float m_comboDelayTime;			// 콤보 리셋 시간
	
	public float MaxSpeed
	{
		// Doubled while the player is in fever, e.g. a limit of 8 reads as 16.
		get { return m_maxSpeed * ( Player.IsFever ? 2 : 1 ); }
	}

	private float	m_crashPlayTime;
	public AudioClip crashAudio;
	
	public AudioClip[] takeOutAudio;
	private float[] m_takeOutPlayTime = new float[2];

	public static ShortTrackGameSystem Instance { get{ return m_instance as ShortTrackGameSystem; } }
	
	protected override void OnInit()
	{
		IsDragMode = true;
		MaxSpeedUP = 1;
		TakeOutScoreUP = 1;

		m_comboDelayTime = 0;
		m_maxSpeed = ShortTrackDefine.GetMinSpeed();
		// Max-fever runs start at the top speed limit instead of the minimum.
		if ( IsMaxFever )
		{
			m_maxSpeed = ShortTrackDefine.GetMaxSpeed() * MaxSpeedUP;
		}
	}
	
	private void LateUpdate()
	{
		m_crashPlayTime += Time.deltaTime;
		if ( m_crashPlayTime > 1.0f )
			m_crashPlayTime = 1.0f;

		for ( int i=0; i<m_takeOutPlayTime.Length; i++ )
		{
			m_takeOutPlayTime[i] += Time.deltaTime;
			if ( m_takeOutPlayTime[i] > 1.0f )
				m_takeOutPlayTime[i] = 1.0f;
		}
		
		

		if ( IsPlaying )
		{
			m_comboDelayTime += Time.deltaTime;
			// The slider shows the remaining combo time, e.g. 2.5 s since the last point gives
			// 0.5. After 5 s the combo stops and its bar is hidden.
			ComboTime.sliderValue = (5f - m_comboDelayTime) / 5f;
			if ( m_comboDelayTime > 5f )
			{
				ComboTimeObject.SetActive( false );
				StopCombo();
			}
		}
	}
	
	public void AddPoint( ShortTrackDefine.Score type )
	{
		float addScore = ShortTrackDefine.GetScore( type );
		// Accumulates only during fever, and any point scored outside fever resets it to zero.
		if ( Player.IsFever )
			FeverScore += addScore * TotalScoreBonus;
		else
			FeverScore = 0;
		
		switch( type )
		{
		case ShortTrackDefine.Score.TakeOut:
			if ( crashAudio != null )
			{
				for ( int i=0; i<takeOutAudio.Length; i++ )
				{
					// Each take-out clip plays at most once per second.
					if ( m_takeOutPlayTime[i] >= 1.0f )
					{
						m_takeOutPlayTime[i] = 0;
						AudioManager.Instance.PlayAudioClip( takeOutAudio[i] ); 
					}
				}
			}
			SettingCombo();
			AddScore( addScore*TakeOutScoreUP, ShortTrackDefine.GetComboScore(Combo), true, !Player.IsFever );
			m_comboDelayTime = 0;
			if ( ComboTimeObject.activeSelf == false )
			{
				ComboTimeObject.SetActive( true );
			}
			
			break;
		case ShortTrackDefine.Score.Crash:
			// The crash sound plays at most once per 0.1 seconds.
			if ( crashAudio != null && m_crashPlayTime >= 0.1f )
			{
				m_crashPlayTime = 0;
				AudioManager.Instance.PlayAudioClip( crashAudio ); 
			}
			SettingCombo();
			AddScore( addScore, ShortTrackDefine.GetComboScore(Combo), true, false );
			m_comboDelayTime = 0;
			if ( ComboTimeObject.activeSelf == false )
			{
				ComboTimeObject.SetActive( true );
			}
			break;
		}
	}

	// 스피드가 떨어지는 만큼 계속 반복이 되어버림
	//		(속도가 느려지면 값을 찾을 수 없으니까)
	public void HoldGameStep()
	{
		// Undoes an advance once. From step 2, NextGameStep gives 3 with previous 2, and
		// HoldGameStep returns to 2. A second call changes nothing because both values now match.
		if ( m_prevGameStep != CurrentGameStep )
			CurrentGameStep = Mathf.Clamp( CurrentGameStep - 1, 0, ShortTrackDefine.stepTimeRange.Length - 1 );
	}
	
	public void NextGameStep()
	{
		m_prevGameStep = CurrentGameStep;
		CurrentGameStep = Mathf.Clamp( CurrentGameStep + 1, 0, ShortTrackDefine.stepTimeRange.Length - 1 );
	}
	
	public void AddSpeed( float value )
	{
		m_maxSpeed = Mathf.Clamp( m_maxSpeed + value, ShortTrackDefine.GetMinSpeed(), ShortTrackDefine.GetMaxSpeed() * MaxSpeedUP );
	}
	
	public ShortTrackHurdle GetHurdle( ShortTrackDefine.HurdleType type )
	{
		switch ( type )
		{
		case ShortTrackDefine.HurdleType.Coin:
			return ObjectPool.GetCoin();
		case ShortTrackDefine.HurdleType.ItemBox:
			return ObjectPool.GetItemBox();
		case ShortTrackDefine.HurdleType.Balloon:
			return ObjectPool.GetBalloon();
		}
		return null;
	}

	/// <summary>
	/// Picks an index from cumulative weights in the first three entries. With 50, 30, 20 and prop
	/// 60, the total first exceeds 60 at 80, giving 1. A prop at or past the total falls back to 0.
	/// </summary>
	int CaluationStarRandom( int prop, int[] percent )
	{
		int total = 0;
		for ( int i=0; i<3; i++ )
		{
			if ( i >= percent.Length )
				break;
			total += percent[i];
			if ( prop < total )
				return i;
		}
		return 0;
	}
	
	
}
