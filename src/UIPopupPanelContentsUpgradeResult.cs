/*
 * Shows a character or equipment at its new level after a level-up, or a repair offer for worn-out
 * equipment. InitPopup chooses the case and id. Any case other than CharacterSuccess reads the
 * equipment, so the durability and repair-price labels are filled even when the repair group is
 * hidden. When the popup goes out, by button or back key, OnOut redraws whichever list matches the
 * case. The repair button closes the popup first and only then asks the list to repair the stored
 * id.
 */
using UnityEngine;

/// <summary>
/// After a level-up, the character or equipment at its new level; for a worn-out equipment, the
/// repair offer (its durability and the repair price) whose OK asks the server to repair it.
/// Closing the popup redraws the list behind it.
/// </summary>
public class UIPopupPanelContentsUpgradeResult : UIPopupPanel
{
	public enum eResultType
	{
		CharacterSuccess,
		EquipmentSuccess,
		EquipmentRepair,
	}

	public ContentsSelectCharacter contentsSelectCharacter;
	public ContentsSelectEquipment contentsSelectEquipment;

	public GameObject success;
	public GameObject repair;

	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelDurability;
	public UILabel labelRepairPrice;

	public GameObject btnOk;
	public GameObject btnRepair;

	private eResultType m_resultType = eResultType.CharacterSuccess;
	private int m_id = -1;

	private void Awake()
	{
		UIEventListener.Get(btnOk).onClick += OnClickFunction;
		UIEventListener.Get(btnRepair).onClick += OnClickFunction;
	}

	public void InitPopup(eResultType resultType, int id)
	{
		m_resultType = resultType;
		m_id = id;

		// Only EquipmentRepair shows the repair group and its button. The OK button stays in every
		// case.
		success.SetActive(resultType != eResultType.EquipmentRepair);
		repair.SetActive(resultType == eResultType.EquipmentRepair);
		btnRepair.SetActive(resultType == eResultType.EquipmentRepair);

		if (resultType == eResultType.CharacterSuccess)
		{
			GameCharacter character = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, id);
			labelName.text = character.CharacterInfo.Name;
			labelLevel.text = Localization.instance.Get("Character_Level", character.Level);
		}
		else
		{
			Equipment equipment = EquipmentManager.Instance.GetEquipment(GameData.Instance.CurrentGame, id);
			labelName.text = equipment.EquipmentInfoData.Name;
			labelLevel.text = Localization.instance.Get("Character_Level", equipment.Level);
			// Durability reads as the current value over the shared maximum.
			labelDurability.text = string.Format("{0}/{1}", equipment.Durability, CommonDefine.ContentsDefine.EquipDurabilityMax);
			labelRepairPrice.text = Localization.instance.Get("Number", CommonDefine.ContentsDefine.i32EquipRepairGameMoney);
		}
	}

	protected override void OnOut()
	{
		// The character list is redrawn only for a character result. Both equipment cases redraw
		// the equipment list.
		if (m_resultType == eResultType.CharacterSuccess)
		{
			contentsSelectCharacter.Refresh();
		}
		else
		{
			contentsSelectEquipment.Refresh();
		}
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(this))
		{
			Out();
		}
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnRepair)
		{
			// Out runs OnOut first, so the equipment list is redrawn before RepairEquip is called
			// with the id that InitPopup stored.
			Out();
			contentsSelectEquipment.RepairEquip(m_id);
		}
		else if (go == btnOk)
		{
			Out();
		}
	}
}
