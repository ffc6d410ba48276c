/*
 * Shows what the next level of a character or equipment will cost and how long its training takes,
 * then starts that training on the server. InitPopup has to run before the popup is used: it
 * records the item type and id, and fills the labels from the item's current level. The training
 * button sends CharTraining or EquipTraining, depending on that recorded type. On success, the
 * callback stores the training in that manager's TrainingSystem, redraws the list behind and
 * closes the popup. On failure the popup stays open.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level-up of a character or an equipment: shows the level it trains toward, the training's
/// price in game money and its time, and starts the training on the server (CharTraining,
/// EquipTraining). When the time is over the slot's confirm button levels it up.
/// </summary>
public class UIPopupPanelContentsUpgrade : UIPopupPanel
{
	public enum eUpgradeType
	{
		Character,
		Equipment,
	}

	public ContentsSelectCharacter contentsSelectCharacter;
	public ContentsSelectEquipment contentsSelectEquipment;

	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelNextLevel;
	public UILabel labelPrice;
	public UILabel labelTrainingTime;

	public GameObject btnTraining;
	public GameObject btnClose;

	/// <summary>
	/// InitPopup sets these two fields, and Training and TrainingCallback read them, so they hold
	/// whatever item the popup was last opened with.
	/// </summary>
	private eUpgradeType m_upgradeType = eUpgradeType.Character;
	private int m_id = -1;

	private void Awake()
	{
		UIEventListener.Get(btnTraining).onClick += OnClickFunction;
		UIEventListener.Get(btnClose).onClick += OnClickFunction;
	}

	public void InitPopup(eUpgradeType upgradeType, int id)
	{
		m_upgradeType = upgradeType;
		m_id = id;

		string name = string.Empty;
		int level = 0;
		int price = 0;
		int trainingTime = 0;

		if (upgradeType == eUpgradeType.Character)
		{
			GameCharacter character = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, id);
			name = character.CharacterInfo.Name;
			level = character.Level;
			// Price and time are looked up for the level being trained toward. For example, a
			// level-3 character is priced by its grade and level 4.
			price = GameCharacterInfoManager.Instance.GetTrainingCost(character.CharacterInfo.Grade, level + 1);
			trainingTime = GameCharacterInfoManager.Instance.GetTrainingTime(character.CharacterInfo.Grade, level + 1);
		}
		else
		{
			Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, id);
			name = equipment.EquipmentInfoData.Name;
			level = equipment.Level;
			price = EquipmentInfoManager.Instance.GetTrainingCost(equipment.EquipmentInfoData.EquipType, level + 1);
			trainingTime = EquipmentInfoManager.Instance.GetTrainingTime(equipment.EquipmentInfoData.EquipType, level + 1);
		}

		labelName.text = name;
		labelLevel.text = Localization.instance.Get("Character_Level", level);
		labelNextLevel.text = Localization.instance.Get("Character_Level", level + 1);
		labelPrice.text = Localization.instance.Get("Number", price);
		// Seconds are split into hours, minutes and seconds: 3725 gives 3725/3600 = 1,
		// (3725/60)%60 = 2 and 3725%60 = 5, which reads 01:02:05. Hours don't wrap, so 100 hours
		// shows as 100.
		labelTrainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", trainingTime / 3600, (trainingTime / 60) % 60, trainingTime % 60);
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(this))
		{
			Out();
		}
	}

	private void Training()
	{
		if (m_upgradeType == eUpgradeType.Character)
		{
			CSApi.Instance.CharTraining(m_id, TrainingCallback);
		}
		else
		{
			CSApi.Instance.EquipTraining(m_id, TrainingCallback);
		}
	}

	// a40 / a49: the character / equipment, TrainingNextLevel, RemainTainingTime (seconds), a74: game money left.
	private void TrainingCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			// Too little game money opens the game-money shop. Any other error only returns,
			// leaving the popup open.
			if (errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
			{
				CashShopManager.Instance.PlayShopGameMoney();
			}
			return;
		}

		Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
		// The stored level and time come from the server's answer, not from the level+1 that
		// InitPopup showed.
		int nextLevel = System.Convert.ToInt32(result["TrainingNextLevel"]);
		int remainTime = System.Convert.ToInt32(result["RemainTainingTime"]);
		// The player's game money is set to the amount the server reports, not reduced by the
		// shown price.
		AccountManager.Instance.LoginInfo.ChangeGameMoney(System.Convert.ToInt32(result["a74"]));

		if (m_upgradeType == eUpgradeType.Character)
		{
			// The training is stored under the id from the response. SetTrainingInfo replaces any
			// training the id already had.
			int charId = System.Convert.ToInt32(result["a40"]);
			GameCharacterManager.Instance.TrainingSystem.SetTrainingInfo(TrainingInfo.TrainingType.Char, GameData.Instance.CurrentGame, charId, nextLevel, remainTime);
			// Refreshing lets the character's slot show the training that was just started.
			contentsSelectCharacter.Refresh();
		}
		else
		{
			int equipId = System.Convert.ToInt32(result["a49"]);
			EquipmentManager.Instance.TrainingSystem.SetTrainingInfo(TrainingInfo.TrainingType.Equip, GameData.Instance.CurrentGame, equipId, nextLevel, remainTime);
			contentsSelectEquipment.Refresh();
		}

		// The popup closes only after a successful answer.
		Out();
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnTraining)
		{
			Training();
		}
		else if (go == btnClose)
		{
			Out();
		}
	}
}
