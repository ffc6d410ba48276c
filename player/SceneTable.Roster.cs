using UnityEngine;

/// <summary>
/// The roster in the main menu: the ready screen's character and equipment lists (UIPopupPanelContentsSelect), each with its
/// slot templates (gacha first, then one slot an item), its grid and the level-up, result, free-play and Halloween popups.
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
}
