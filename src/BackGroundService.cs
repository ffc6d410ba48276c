/*
 * Schedules local notifications when the app is paused and clears them when it resumes, sending a
 * logged-in player back to the title scene after a long absence. OnApplicationPause ignores the
 * initialize, logo and title scenes, then calls Background on pause and Return on resume.
 * Background records the UTC time and, for a logged-in player with push enabled, rebuilds
 * m_vPushInfo from the tournament, stamina, character training and equipment training builders,
 * sorts it by remaining time and schedules each entry. Return cancels all scheduled notifications
 * and compares the elapsed time with max_background_time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundService : MonoBehaviour
{
	public const int pushid_tournament = 0;
	public const int pushid_stamina = 1;
	public const int pushid_savegold = 2;
	public const int pushid_char_training = 3;
	public const int pushid_equip_training = 4;

	/// <summary>
	/// Seconds in the background after which a logged-in player is sent to the title scene on
	/// resume.
	/// </summary>
	public const int max_background_time = 1800;
	public const float tournament_plus_time_min = 28800.0f;
	public const float tournament_plus_time_max = 32400.0f;

	int m_fLastBackgroundTime = 0;

	List<PushInfo> m_vPushInfo = new List<PushInfo>();

	//------------------------------------------------------------------------
	void OnApplicationPause(bool isPause)
	{
		if (SceneManager.Instance.CurrentScene == SceneManager.Scene.Initialize ||
			SceneManager.Instance.CurrentScene == SceneManager.Scene.Logo ||
			SceneManager.Instance.CurrentScene == SceneManager.Scene.Title)
		{
			return;
		}

		if (isPause)
		{
			Background();
		}
		else
		{
			Return();
		}
	}

	void Background()
	{
		m_fLastBackgroundTime = Utility.CurrentUtcTime();

		if (AccountManager.Instance.LoginInfo.IsLogin)
		{
			MakePush();
		}
	}
	void Return()
	{
		// Notifications are cancelled first, so none scheduled during the pause can fire while the
		// game is open.
		ClearPush();

		// Example: paused at 1000 and resumed at 2801, 1000 + 1800 = 2800 < 2801, so the title
		// scene loads; resuming at 2800 does not.
		if (AccountManager.Instance.LoginInfo.IsLogin && m_fLastBackgroundTime + max_background_time < Utility.CurrentUtcTime())
		{
			GoTitle();
		}
	}

	void GoTitle()
	{
		// Rechecks the scene so no title change is requested from the initialize, logo or title
		// scene.
		if (SceneManager.Instance.CurrentScene == SceneManager.Scene.Initialize ||
			SceneManager.Instance.CurrentScene == SceneManager.Scene.Logo ||
			SceneManager.Instance.CurrentScene == SceneManager.Scene.Title)
		{
			return;
		}

		SceneManager.Instance.ChangeScene(SceneManager.Scene.Title);
	}

	void MakePush()
	{
		if (OptionManager.Instance.IsPush == false)
		{
			return;
		}
		
		// Cleared on every pause so entries built for an earlier pause are not scheduled again.
		m_vPushInfo.Clear();

		PushInfo tournamentPush = MakeTournamentPush();
		if (tournamentPush != null)
		{
			m_vPushInfo.Add(tournamentPush);
		}

		PushInfo staminaPush = MakeStaminaPush();
		if (staminaPush != null)
		{
			m_vPushInfo.Add(staminaPush);
		}

		MakeCharTrainingPushs();

		MakeEquipTrainingPushs();

		// Ascending by remaining time, so the soonest notification is scheduled first; List.Sort
		// is not stable, so entries with equal times may come in either order.
		m_vPushInfo.Sort(ComparePushTime);

		foreach (PushInfo pushInfo in m_vPushInfo)
		{
			PlayPush(pushInfo.remainTime, pushInfo.message, pushInfo.id);
		}
	}

	PushInfo MakeTournamentPush()
	{
		// 기본 토너먼트 종료 시간
		float remainTime = RankManager.Instance.TournamentRemainTime;

		// 추가 시간계산 (8~9시간)
		remainTime += UnityEngine.Random.Range(tournament_plus_time_min, tournament_plus_time_max);

		string message = Localization.instance.Get("Push_TournamentEnd");

		// Always returns an entry, timed between 28800 and 32400 seconds past the tournament's
		// remaining time.
		return new PushInfo(remainTime, message, pushid_tournament);
	}
	PushInfo MakeStaminaPush()
	{
		int currentCount = AccountManager.Instance.LoginInfo.CurrentStaminaCount;
		int maxCount = AccountManager.Instance.LoginInfo.MaxStaminaCount;

		// 스태미너가 다차있으면.
		if (currentCount >= maxCount)
		{
			return null;
		}

		// 기본 스태미너 회복시간
		float singleStaminaRecoveryTime = CommonDefine.ContentsDefine.i32StaminaRecoverySec;

		// 받아온 회복 남은시간
		float remainTime = AccountManager.Instance.LoginInfo.StaminaRemainTime;

		// 최대 스태미너 상태 시간 계산
		float totalStaminaRecoveryTime = (maxCount - (currentCount+1)) * singleStaminaRecoveryTime + remainTime;

		string message = Localization.instance.Get("Push_StaminaFull");

		// The unit now recovering needs remainTime and each other missing unit a full period: with
		// 3 of 5, 300 s per unit and 120 s left, (5 - 4) * 300 + 120 = 420 s.
		return new PushInfo(totalStaminaRecoveryTime, message, pushid_stamina);
	}

	void MakeCharTrainingPushs()
	{
		int[] charIDs = GameCharacterManager.Instance.TrainingSystem.GetTrainingIds();
		foreach (int charID in charIDs)
		{
			GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
			// Characters without info data, without a training record, or whose training is
			// complete get no notification.
			if (charInfo == null)
			{
				continue;
			}
			TrainingInfo trainingInfo = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(charID);
			if (trainingInfo == null)
			{
				continue;
			}
			if (trainingInfo.IsComplete)
			{
				continue;
			}
			float remainTime = trainingInfo.RemainTime;
			m_vPushInfo.Add(new PushInfo(remainTime, trainingInfo.GetCompleteText(), pushid_equip_training));
		}
	}
	void MakeEquipTrainingPushs()
	{
		int[] equipIDs = EquipmentManager.Instance.TrainingSystem.GetTrainingIds();
		foreach (int equipID in equipIDs)
		{
			TrainingInfo trainingInfo = EquipmentManager.Instance.TrainingSystem.GetTrainingInfo(equipID);
			if (trainingInfo == null)
			{
				continue;
			}
			if (trainingInfo.IsComplete)
			{
				continue;
			}
			float remainTime = trainingInfo.RemainTime;
			m_vPushInfo.Add(new PushInfo(remainTime, trainingInfo.GetCompleteText(), pushid_equip_training));
		}
	}

	void ClearPush()
	{
		AlarmControl.CancelLocalNotification();
	}
	void PlayPush(float remainTime, string message, int id)
	{
		string name = Localization.instance.Get("GameTitle");
		// Seconds are truncated to a whole number, so 420.9 s schedules at 420 s.
		AlarmControl.LocalNotification((int)remainTime, name, message, id);
	}
	
	int ComparePushTime(PushInfo a, PushInfo b)
	{
		return a.remainTime.CompareTo(b.remainTime);
	}

	public class PushInfo
	{
		public float remainTime;
		public string message;
		public int id;
		public PushInfo(float _remainTime, string _message, int _id)
		{
			remainTime = _remainTime;
			message = _message;
			id = _id;
		}
	}
}
