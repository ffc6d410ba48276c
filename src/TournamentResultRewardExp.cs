using UnityEngine;

/// <summary>
/// Result part: the level and the experience within it (0 to 1), with the character and equipment
/// that played, and the exp-bonus mark when an exp super item was in use.
/// </summary>
public class TournamentResultRewardExp : MonoBehaviour
{
	public UILabel labelLevel;
	public UISlider expGauge;
	public UITexture texCharacter;
	public UITexture texEquipment;
	public GameObject itemBonusMark;

	public void Play(int level, float exp01, int characterId, int equipId, bool useExp)
	{
		labelLevel.text = Localization.instance.Get("Number", level);
		expGauge.sliderValue = exp01;
		SetImages(texCharacter, texEquipment, characterId, equipId);
		itemBonusMark.SetActive(useExp);
	}

	/// <summary>
	/// Shows the character's head and the equipment's image; an unknown id hides its image.
	/// </summary>
	public static void SetImages(UITexture texCharacter, UITexture texEquipment, int characterId, int equipId)
	{
		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
		texCharacter.enabled = charInfo != null;
		if (charInfo != null)
			texCharacter.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(charInfo.AssetID);

		EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipId);
		texEquipment.enabled = equipInfo != null;
		if (equipInfo != null)
			texEquipment.mainTexture = EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID);
	}
}
