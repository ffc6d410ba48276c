using UnityEngine;

/// <summary>
/// The character or equipment list opened from the ready screen; Reserve chooses which one the
/// popup shows when it comes in.
/// </summary>
public class UIPopupPanelContentsSelect : UIPopupPanel
{
	public enum ContentsType
	{
		Character,
		Equipment,
	}

	public GameObject contentsCharacter;
	public GameObject contentsEquipment;

	private ContentsType m_reserveType = ContentsType.Character;

	public void Reserve(ContentsType contentsType)
	{
		m_reserveType = contentsType;
	}

	protected override void OnIn(bool isFirstCall)
	{
		contentsCharacter.SetActive(m_reserveType == ContentsType.Character);
		contentsEquipment.SetActive(m_reserveType == ContentsType.Equipment);
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}
}
