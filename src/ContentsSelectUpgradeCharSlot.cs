using UnityEngine;

/// <summary>
/// A character's picture, grade and level, as shown when it levels up.
/// </summary>
public class ContentsSelectUpgradeCharSlot : MonoBehaviourObject
{
	public UITexture texCharacter;
	public UISprite spriteGrade;
	public UILabel labelLevel;

	public void Play(int characterId, int level)
	{
		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);

		Texture2D tex = GameCharacterResources.Instance.GetFullSizeTexture(charInfo.AssetID);
		texCharacter.enabled = (tex != null);
		texCharacter.mainTexture = tex;

		spriteGrade.spriteName = CommonSpriteName.GetCharacterGrade(charInfo.Grade);
		labelLevel.text = Localization.instance.Get("Level", level);
	}
}
