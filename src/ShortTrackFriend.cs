/*
 * Runs a rival skater that stands in for ranked players with higher scores, keeping it ahead of
 * the followed skater by a distance set by the score gap. MakeEnemyList builds the rival list and
 * starts from its lowest score. UpdatePlay follows the target each frame and crashes once the game
 * score reaches the rival's score. After UpdateCrash's one-second tumble it moves to the next
 * higher rival, loads its photo and snaps back onto the track, and it hides itself once no rival
 * is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShortTrackFriend : ShortTrackSkater
{
	/// <summary>
	/// Used three ways: the score an entry must exceed to be listed, the minimum gap between listed
	/// entries, and the score units per unit of track distance in the offset from the target.
	/// </summary>
	float minimumcheckScore = 10000;
	public ShortTrackSkater target;					// 내가 따라가야할 대상
	public GameObject panelPhoto;						// 패널
	public UITexture		texPhoto;						// 사진 표시 텍스쳐
	public UITexture		texEmpty;						// 비활성화시 표시할 텍스쳐
	float			m_score;						// 사진에 표시할 점수	
	float m_ratio;
	/// <summary>
	/// Strictly decreasing, each entry more than minimumcheckScore below the one before, because
	/// MakeEnemyList only appends scores below the last one minus that gap.
	/// </summary>
	List<RankInfo>	m_vEnemyInfo = new List<RankInfo>();		// 상대 정보 리스트
	int				m_nextIndex;					// 다음 순위
	bool			m_isTestMode;					// 테스트 모드
	string			profileUrlPrivateKey = "enemy_profile";
	bool			m_isProfileLoading;				// 사진 정보 받아오는 중인지..
				

	protected override void LateUpdate()
	{
		base.LateUpdate();
		
		// 이름, 사진 표시하고 있는 패널은 항상 카메라를 바라보도록
		if ( panelPhoto != null )
		{
			// Only the camera's yaw is copied, so the name and photo panel turns toward the camera
			// but stays upright.
			Vector3 rotation = ShortTrackGameSystem.Instance.CameraMain.transform.rotation.eulerAngles;
			rotation.x = 0;
			rotation.z = 0;
			panelPhoto.transform.rotation = Quaternion.Euler( rotation );
		}
	}
	
	protected override void UpdatePlay()
	{
		// 연출상, 내가 다른 사람을 따라잡았을때 충돌 모션을 한번 취해준다.
		if ( m_vEnemyInfo.Count != 0 && m_nextIndex >= 0 )
		{
			if ( ShortTrackGameSystem.Instance.GameScore >= m_vEnemyInfo[m_nextIndex].score )
			{
				Crash( -Vector3.right );
			}
		}

		if ( m_prevUpdateState != m_updateState )
		{
			m_prevUpdateState = m_updateState;
			CurrentState = ShortTrackDefine.SkaterState.Play;
			if ( m_animationControl != null )
			{
				if ( IsCurve )
				{
					m_animationControl.Play( AnimType.Curve, AnimType.None, true );
					PlayAudio( audioClip, 5 );
				}
				else 
				{
					m_animationControl.Play( IsFever == false ? AnimType.Straight : AnimType.Start, AnimType.None, true );
				}
			}
		}

		if ( target != null )
		{
			// Score gap turned into track distance, e.g. a rival score of 35000 against a game
			// score of 15000 gives (35000-15000)/10000 = 2 units ahead of the target, shrinking to
			// 0 as the score catches up.
			m_ratio = (m_score - ShortTrackGameSystem.Instance.GameScore )/ minimumcheckScore;
			m_realPosition.x = target.RealPosition.x + m_ratio;

			// NaN 처리
			if(m_realPosition.x < 0 || float.IsNaN(m_realPosition.x))
				m_realPosition.x = 0;

			Count = target.Count + 1;
			Speed = target.Speed-0.01f;
		}
		UpdateForce();

		m_prevCurve = m_currCurve;
		ShortTrackGameSystem.Instance.TrackPath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
		IsCurve = m_currCurve >= 0.4f;
		if ( IsPrevCurve != IsCurve )
		{
			IsPrevCurve = IsCurve;
			if ( m_animationControl != null )
			{
				if ( IsCurve )
				{
					m_animationControl.Play( AnimType.Curve, AnimType.None, true );
				}
				else 
				{
					m_animationControl.Play( IsFever == false ? AnimType.Straight : AnimType.Start, AnimType.None, true );
				}
			}
		}
		if ( IsCurve )
		{
			UpdateCentrifugalForce( 1.0f );
			UpdateCentripetalForce( 2.0f );
		}
		if ( m_realPosition.x > ShortTrackGameSystem.Instance.TrackPath.TotalDistance )
		{
			m_realPosition.x -= ShortTrackGameSystem.Instance.TrackPath.TotalDistance;
		}
		
		if ( m_realPosition.y <= ( 0.5f ) )
			m_realPosition.y = ( 0.5f );
		
		// The side target stays between half the radius and the track width, and y eases toward it
		// at a rate of deltaTime per frame.
		m_sideTarget = Mathf.Clamp( m_sideTarget, radius*0.5f, ShortTrackDefine.GetTrackWidth() );
		
		// Lean and yaw scale with the curve amount: at 1 the skater tilts by tileAngle and turns
		// -45 degrees, and on a straight (0) neither applies.
		Quaternion rot1 = Quaternion.AngleAxis( tileAngle * m_currCurve, Vector3.forward );
		Quaternion rot2 = Quaternion.AngleAxis( -45.0f * m_currCurve, Vector3.up );
		
		m_realPosition.y = Mathf.Lerp( m_realPosition.y, m_sideTarget, Time.deltaTime );
		
		m_position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
		transform.position = Vector3.Lerp( transform.position, m_position, Time.deltaTime * 15f );
		transform.rotation = Quaternion.Slerp( transform.rotation, m_rotation * rot1 * rot2, Time.deltaTime * 15f );
	}


	

	protected override void UpdateCrash()
	{
		if ( m_prevUpdateState != m_updateState )
		{
			m_prevUpdateState = m_updateState;
			CurrentState = ShortTrackDefine.SkaterState.Crash;
			if ( m_animationControl != null )
			{
				m_animationControl.Play( AnimType.Finish, AnimType.None, true );
			}
		}
		
		// The timer grows by pi per second, so the crash lasts about one second and Sin(m_timer)
		// traces one hop up and back down.
		m_timer += Time.deltaTime * Mathf.PI;
		if ( m_timer >= Mathf.PI )
		{
			m_timer = 0;
			IsCrash = false;
			if ( m_vEnemyInfo.Count != 0 )
			{
				m_nextIndex--;
				if( m_nextIndex < 0 )
				{
					Shadow.SetActive( false );
					SetActive( false );
					return;
				}

				if ( m_isTestMode == false )
				{
					texPhoto.enabled = false;
					texEmpty.enabled = true;

					LoadProfile( m_vEnemyInfo[m_nextIndex].uid );
				}
				m_score = m_vEnemyInfo[m_nextIndex].score;
				m_ratio = (m_score - ShortTrackGameSystem.Instance.GameScore) / minimumcheckScore;
			}

			m_realPosition.x = target.RealPosition.x + m_ratio;
			ShortTrackGameSystem.Instance.TrackPath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
			m_position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;

			transform.position = m_position;
			transform.rotation = m_rotation;

			m_updateState = UpdatePlay;
		}else{
			_transform.position = m_position;
			// Crash motion is layered on the last track position: a sine hop scaled by
			// m_direction.y, and a sideways and forward drift growing with the timer. The skater
			// also spins at 8 pi radians per second in the direction of m_direction.x's sign.
			_transform.position += Vector3.up * Mathf.Sin(m_timer) * m_direction.y;
			_transform.position += m_rotation * Vector3.right * Mathf.Clamp01(m_timer/Mathf.PI) * m_direction.x;
			_transform.position += m_rotation * Vector3.forward * Mathf.Clamp01(m_timer/Mathf.PI) * m_direction.z;
			_transform.rotation *= Quaternion.AngleAxis( Time.deltaTime * Mathf.PI * 8f * Mathf.Rad2Deg * Mathf.Sign( m_direction.x ), Vector3.up );
		}
	}

	// 플레이어 사망시 상대도 사망처리
	public override void Finish()
	{
		base.Finish();

		texPhoto.enabled = false;
		texEmpty.enabled = false;
	}

	/// <summary>
	/// With a null or empty uid the loading flag stays set and the photo texture is left as the
	/// caller set it.
	/// </summary>
	void LoadProfile(string _uid)
	{
		m_isProfileLoading = true;

		if (!string.IsNullOrEmpty(_uid))
		{
			texPhoto.mainTexture = FacebookManager.Instance.GetProfileTexture(_uid);
			texPhoto.enabled = true;
			m_isProfileLoading = false;
		}
	}

	// 나보다 점수가 높은 사람들 리스트를 작성
	public void MakeEnemyList()
	{
		RankInfo[] infos = RankManager.Instance.GetSportRanks( GameData.Instance.CurrentGame );
		
		foreach ( RankInfo info in infos )
		{
			if ( info.isMe ) continue;
			if ( info.score <= minimumcheckScore ) continue;
			// Example: ranks 90000, 85000, 70000 and 8000 keep 90000 and 70000. 85000 is not below
			// 90000-10000, and 8000 is at or below the minimum.
			if ( m_vEnemyInfo.Count == 0 || info.score < m_vEnemyInfo[m_vEnemyInfo.Count-1].score-minimumcheckScore )
				m_vEnemyInfo.Add( info );
		}
		
		// 보여줄 데이터가 없을때 테스트용으로 넣어둠
		if ( m_vEnemyInfo.Count == 0 )
		{
			m_isTestMode = true;
			for ( int i=0; i<ShortTrackDefine.testScore.Length; i++ )
			{
				RankInfo info = new RankInfo( "uid",
		              						"name",
											ShortTrackDefine.testScore[i],
											"null",
											0, 0, false, 0, false, false, false );
				m_vEnemyInfo.Add( info );
			}
		}
		
		// Index starts at the lowest score and counts down toward 0, the highest. With an empty
		// list it is -1, and UpdatePlay's check then skips the crash test.
		m_nextIndex = m_vEnemyInfo.Count-1;
		if ( m_vEnemyInfo.Count > 0 )
		{
			m_score = m_vEnemyInfo[m_nextIndex].score;

			texPhoto.enabled = false;
			texEmpty.enabled = true;
			LoadProfile( m_vEnemyInfo[m_nextIndex].uid );
		}
	}

	/// <summary>
	/// Snaps straight to the computed spot with no smoothing, which needs target to be set.
	/// </summary>
	public void ResetPosition()
	{
		m_ratio = (m_score - ShortTrackGameSystem.Instance.GameScore) / minimumcheckScore;
		m_realPosition.x = target.RealPosition.x + m_ratio;
		ShortTrackGameSystem.Instance.TrackPath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
		m_position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;

		
		Count = target.Count + 1;
		Speed = target.Speed-0.01f;

		transform.position = m_position;
		transform.rotation = m_rotation;
	}
}
