/*
 * Plays the completion animation for the current sport's character when its training is finished,
 * and stops it otherwise. LevelUpChar asks the server to level a character up. On success the
 * callback reads the character's uid and new level from the JSON reply, levels up the local
 * character, ends its training and stops the animation.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shown by the ready screen when the current sport's character has finished its training;
/// completing it levels the character up on the server.
/// </summary>
public class UIPopupPanelTrainingComplete : UIPopupPanel
{
	public TrainingCompleteCharacter completeCharacter;

	protected override void OnIn(bool isFirstCall)
	{
		int charId = GameCharacterManager.Instance.GetCurrentCharacterID(GameData.Instance.CurrentGame);
		TrainingInfo info = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(charId);

		// A null info, meaning no training for this character, is handled as not complete.
		if (info != null && info.IsComplete)
		{
			completeCharacter.Play(charId);
		}
		else
		{
			completeCharacter.Stop();
		}
	}

	public void LevelUpChar(int charId, CommonDefine.TrainingAction trainingAction)
	{
		CSApi.Instance.LevUpChar(charId, trainingAction, LevelUpCharCallback);
	}

	private void LevelUpCharCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			// Only this error code shows a message; any other failure returns without changing the
			// character or its training.
			if (errorCode == 9)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Training_No_Complete"));
			}

			return;
		}

		Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);

		int charUId = System.Convert.ToInt32(result["a40"]);
		int level = System.Convert.ToInt32(result["b02"]);

		// The character is found by the uid in the reply, not by the charId that was sent.
		GameCharacter character = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, charUId);
		character.LevelUp(level);

		// 캐릭터 훈련 종료
		GameCharacterManager.Instance.TrainingSystem.Complete(charUId);

		completeCharacter.Stop();
	}
}
