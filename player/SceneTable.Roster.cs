using UnityEngine;

/// <summary>
/// The roster in the main menu: the ready screen's character and equipment lists (UIPopupPanelContentsSelect), each with its
/// slot templates (gacha first, then one slot an item), its grid and the level-up, result, free-play and Halloween popups;
/// and the navigation bar's gacha popups.
/// </summary>
public static partial class SceneTable
{
	static void RosterContents(UIPopupPanelCharacterReady ready)
	{
		UIPopupPanelContentsSelect select = Child("uiPopupPanelContentsSelect", ready.transform, Vector3.zero).AddComponent<UIPopupPanelContentsSelect>();
		ready.uiPopupPanelContentsSelect = select;

		ContentsSelectCharacter characters = Child("contentsCharacter", select.transform, Vector3.zero).AddComponent<ContentsSelectCharacter>();
		select.contentsCharacter = characters.gameObject;
		ContentsSelectEquipment equipments = Child("contentsEquipment", select.transform, Vector3.zero).AddComponent<ContentsSelectEquipment>();
		select.contentsEquipment = equipments.gameObject;

		characters.uiGrid = Child("uiGridCharacter", characters.transform, Vector3.zero).AddComponent<UIGrid>();
		ContentsSelectCharacterSlot charSlot = Child("selCharOrginalObject", characters.uiGrid.transform, Vector3.zero).AddComponent<ContentsSelectCharacterSlot>();
		charSlot.contentsSelectCharacter = characters;
		characters.selCharOrginalObject = charSlot.gameObject;
		characters.selGachaOrginalObject = GachaSlot(characters.uiGrid.transform, characters, equipments);

		equipments.uiGrid = Child("uiGridEquipment", equipments.transform, Vector3.zero).AddComponent<UIGrid>();
		ContentsSelectEquipmentSlot equipSlot = Child("selEquipOriginalObject", equipments.uiGrid.transform, Vector3.zero).AddComponent<ContentsSelectEquipmentSlot>();
		equipSlot.contentsSelectEquipment = equipments;
		equipments.selEquipOriginalObject = equipSlot.gameObject;
		equipments.selGachaOrginalObject = GachaSlot(equipments.uiGrid.transform, characters, equipments);

		UIPopupPanelContentsUpgrade upgrade = Root<UIPopupPanelContentsUpgrade>("uiPopupPanelContentsUpgrade");
		upgrade.contentsSelectCharacter = characters;
		upgrade.contentsSelectEquipment = equipments;
		UIPopupPanelContentsUpgradeResult result = Root<UIPopupPanelContentsUpgradeResult>("uiPopupPanelContentsUpgradeResult");
		result.contentsSelectCharacter = characters;
		result.contentsSelectEquipment = equipments;
		UIPopupPanelEventHalloween halloween = Root<UIPopupPanelEventHalloween>("uiPopupPanelEventHalloween");

		characters.uiPopupPanelUpgrade = equipments.uiPopupPanelUpgrade = upgrade;
		characters.uiPopupPanelUpgradeResult = equipments.uiPopupPanelUpgradeResult = result;
		characters.uiPopupPanelEventHalloween = equipments.uiPopupPanelEventHalloween = halloween;
		characters.uiPopupPanelFreePlay = Root<UIPopupPanelFreePlay>("uiPopupPanelFreePlay");
	}

	static GameObject GachaSlot(Transform grid, ContentsSelectCharacter characters, ContentsSelectEquipment equipments)
	{
		ContentsSelectGachaSlot slot = Child("selGachaOrginalObject", grid, Vector3.zero).AddComponent<ContentsSelectGachaSlot>();
		slot.contentsSelectCharacter = characters;
		slot.contentsSelectEquipment = equipments;
		return slot.gameObject;
	}

	/// <summary>
	/// The navigation bar's gacha popups in UIPopupPanelManager.EUIPopupGacha's order, each with its gacha slot (reporting
	/// to the roster's lists) and a close button: Diamond draws a character for cash (Char_Once), Gold for game money
	/// (Char_Normal_Once), as the login's GachaCostInfo prices them.
	/// </summary>
	static UIPopupPanel[] GachaPopups(UIPopupPanelContentsSelect select)
	{
		ContentsSelectCharacter characters = select.contentsCharacter.GetComponent<ContentsSelectCharacter>();
		ContentsSelectEquipment equipments = select.contentsEquipment.GetComponent<ContentsSelectEquipment>();
		CommonDefine.GachaType[] types = { CommonDefine.GachaType.Char_Once, CommonDefine.GachaType.Char_Normal_Once };
		UIPopupPanel[] popups = new UIPopupPanel[types.Length];
		for (int i = 0; i < popups.Length; i++)
		{
			popups[i] = Closable(Root<UIPopupPanel>("uiPopupPanelGacha" + (UIPopupPanelManager.EUIPopupGacha)i));
			GameObject slot = GachaSlot(popups[i].transform, characters, equipments);
			slot.name = "gachaSlot";
			slot.AddComponent<SceneGachaSlot>().gachaType = types[i];
		}
		return popups;
	}

	/// <summary>
	/// Host side, not the game's: plays a gacha popup's slot with the popup's gacha type each time the popup opens, as
	/// the roster's lists play theirs when they make it.
	/// </summary>
	public class SceneGachaSlot : MonoBehaviour
	{
		public CommonDefine.GachaType gachaType;

		void OnEnable()
		{
			GetComponent<ContentsSelectGachaSlot>().Play(gachaType);
		}
	}
}
