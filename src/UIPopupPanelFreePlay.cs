using UnityEngine;

/// <summary>
/// The free trial ticket: shows a game's trial character and equipment at their trial levels, and
/// starts the trial match. A character's trial can be played once in 24 hours (ExperienceInfo).
/// </summary>
public class UIPopupPanelFreePlay : UIPopupPanel
{
	public UITexture texCharacter;
	public UISprite spriteGrade;
	public UILabel labelCharacterName;
	public UILabel labelCharacterLevel;

	public UITexture texEquip;
	public UILabel labelEquipName;
	public UILabel labelEquipLevel;

	public GameObject btnPlay;
	public GameObject btnClose;

	private CommonDefine.Game m_game = CommonDefine.Game.None;
	private int m_charID = -1;

	private void Awake()
	{
		UIEventListener.Get(btnPlay).onClick += OnClickFunction;
		UIEventListener.Get(btnClose).onClick += OnClickFunction;
	}

	public void InitPopup(CommonDefine.Game game, int charID)
	{
		m_game = game;
		m_charID = charID;

		ExperienceInfo.ExperienceChar expChar = ExperienceInfo.Instance.GetExperienceChar(game, charID);
		if (expChar == null)
		{
			return;
		}

		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(expChar.characterId);
		if (charInfo != null)
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(charInfo.AssetID);
			spriteGrade.spriteName = CommonSpriteName.GetCharacterGrade(charInfo.Grade);
			labelCharacterName.text = charInfo.Name;
		}
		labelCharacterLevel.text = Localization.instance.Get("Character_Level", expChar.characterLevel);

		EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(expChar.equipmentId);
		if (equipInfo != null)
		{
			texEquip.mainTexture = EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID);
			labelEquipName.text = equipInfo.Name;
		}
		labelEquipLevel.text = Localization.instance.Get("Character_Level", expChar.equipmentLevel);
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(this))
		{
			Out();
		}
	}

	/// <summary>
	/// A trial played less than 24 hours ago is refused with a message; otherwise the trial match
	/// starts (ExperienceInfo keeps the 24 hours from now).
	/// </summary>
	private void Play()
	{
		if (ExperienceInfo.Instance.IsPlayExperienceChar(m_charID) == false)
		{
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_FreePlay_Wait"));
			return;
		}

		Out();
		ExperienceInfo.Instance.PlayExperience(m_game, m_charID);
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnPlay)
		{
			Play();
		}
		else if (go == btnClose)
		{
			Out();
		}
	}
}
