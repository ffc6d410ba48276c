using UnityEngine;

/// <summary>
/// The social popups of the main menu scene: the mailbox and the options (with their coupon popup) the navigation bar
/// opens, the share list with its brag popup, and the BAND SDK's listener. The engine fills the rest of their fields.
/// </summary>
public static partial class SceneTable
{
	/// <summary>
	/// A button the scene wires to open a popup (Unity's scene does it in the inspector). For the share
	/// list it also hands over the share message and picture the list posts.
	/// </summary>
	public class ScenePopupButton : MonoBehaviour
	{
		public UIPopupPanel popup;
		public string shareMessage;
		public string shareImageUrl;

		void OnClick()
		{
			UIPopupPanelShare share = popup as UIPopupPanelShare;
			if (share != null) share.SetInfo(shareMessage, shareImageUrl);
			UIPopupPanelManager.PlayPopup(popup);
		}
	}

	static void SocialPopups(Mainmenu menu)
	{
		UIPopupPanelNavi navi = (UIPopupPanelNavi)menu.uiPopupPanelTopMenu;

		UIPopupPanelMailBox mailBox = Root<UIPopupPanelMailBox>("uiPopupPanelMailBox");
		mailBox.mailBoxFriendBox = MailList(mailBox, "mailBoxFriendBox", UIPopupPanelMailBox.MailType.Friend);
		mailBox.mailBoxMasterBox = MailList(mailBox, "mailBoxMasterBox", UIPopupPanelMailBox.MailType.Master);
		navi.uiPopupPanelMailBox = mailBox;

		// The options, closed by their close button; the coupon popup opens from them.
		UIPopupPanelOption option = Closable(Root<UIPopupPanelOption>("uiPopupPanelOption"));
		option.uiPopupPanelCoupon = Root<UIPopupPanelCoupon>("uiPopupPanelCoupon");
		navi.uiPopupPanelOption = option;

		// The share list of the total ranking opens from the rank screen; each friend in it opens the brag popup.
		UIPopupPanelShareOne shareOne = Closable(Root<UIPopupPanelShareOne>("uiPopupPanelShareOne"));
		shareOne.shareOneFriendOne = Child("shareOneFriendOne", shareOne.transform, Vector3.zero).AddComponent<ShareOneFriendOne>();
		UIPopupPanelShare share = Closable(Root<UIPopupPanelShare>("uiPopupPanelShare"));
		share.uiGrid = Child("uiGrid", share.transform, Vector3.zero).AddComponent<UIGrid>();
		ShareFriendOne slot = Template("oneSlotOriginalObject", share.uiGrid.transform).AddComponent<ShareFriendOne>();
		slot.uiPopupPanelShareOne = shareOne;
		share.oneSlotOriginalObject = slot.gameObject;
		share.pageButtonOriginalObject = Template("pageButtonOriginalObject", share.uiGrid.transform, typeof(PageButton));
		ScenePopupButton shareButton = PopupButton("btnShareRank", menu.uiPopupPanelRank.transform, share);
		shareButton.shareMessage = Localization.instance.Get("Share_AllRank_Message");
		shareButton.shareImageUrl = "http://valredor.com/SportsTW/AllRankIcon.png";

		// The object the BAND SDK sends its results to by name: BandListener hands them to BandPlatformManager,
		// and SportBandListener shows their popups in this scene's message box.
		Root<BandListener>("BandListener").gameObject.AddComponent<SportBandListener>();
	}

	static ScenePopupButton PopupButton(string name, Transform parent, UIPopupPanel popup)
	{
		ScenePopupButton button = Child(name, parent, Vector3.zero).AddComponent<ScenePopupButton>();
		button.popup = popup;
		return button;
	}

	/// <summary>
	/// A row template kept in its list's grid, saved switched off as the list expects.
	/// </summary>
	static GameObject Template(string name, Transform grid, System.Type component = null)
	{
		GameObject template = Child(name, grid, Vector3.zero);
		if (component != null) template.AddComponent(component);
		template.SetActive(false);
		return template;
	}

	/// <summary>
	/// One mailbox list: a grid holding the row template (a MailBoxSlot that reports to the mailbox) and the page button template.
	/// </summary>
	static MailBoxInfo MailList(UIPopupPanelMailBox mailBox, string name, UIPopupPanelMailBox.MailType mailType)
	{
		MailBoxInfo list = Child(name, mailBox.transform, Vector3.zero).AddComponent<MailBoxInfo>();
		list.mailType = mailType;
		list.uiGrid = Child("uiGrid", list.transform, Vector3.zero).AddComponent<UIGrid>();
		MailBoxSlot slot = Template("mailOriginObject", list.uiGrid.transform).AddComponent<MailBoxSlot>();
		slot.uiPopupPanelMailBox = mailBox;
		list.mailOriginObject = slot.gameObject;
		list.mailPageButtonOriginObject = Template("mailPageButtonOriginObject", list.uiGrid.transform, typeof(PageButton));
		return list;
	}
}
