/*
 * A top navigation popup whose buttons open the option, invite, mail and gacha popups or the cash
 * shop. Each frame it compares the gift item count with the last one seen and refreshes the mail
 * badge only when the count changes. The gacha button opens the panel chosen by
 * UIPopupPanelManager.CurrentGacha and closes and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelNavi : UIPopupPanel
{
	public GameObject btnOption;
	public GameObject btnGacha;
	public GameObject btnInvite;
	public GameObject btnMail;
	public GameObject btnShop;

	public UIPopupPanel uiPopupPanelInvite;
	public UIPopupPanel uiPopupPanelMailBox;
	public UIPopupPanel uiPopupPanelOption;
	public UIPopupPanel[] uiPopupPanelGachas;

	public GameObject mailNumObject;
	public UILabel labelMailNum;

	public readonly int maxMailCount = 999;

	/// <summary>
	/// Starting at -1 forces the first OnUpdate to refresh, since any count of zero or more differs
	/// from it.
	/// </summary>
	public int m_lastMailCount = -1;
	public int m_lastGachaTicketCount = -1;

	void Awake()
	{
		UIEventListener.Get(btnOption).onClick += OnClickFunction;
		UIEventListener.Get(btnGacha).onClick += OnClickFunction;
		UIEventListener.Get(btnInvite).onClick += OnClickFunction;
		UIEventListener.Get(btnMail).onClick += OnClickFunction;
		UIEventListener.Get(btnShop).onClick += OnClickFunction;
	}

	protected override void OnUpdate()
	{
		int mailCount = GiftItemManager.Instance.Count();

		if (m_lastMailCount != mailCount)
		{
			m_lastMailCount = mailCount;
			// The badge hides at zero. The label is capped, so 1200 gifts show as 999.
			mailNumObject.SetActive(mailCount > 0);

			mailCount = Mathf.Min(mailCount, maxMailCount);
			labelMailNum.text = mailCount.ToString();
		}
	}

	void OnClickFunction(GameObject go)
	{
		if (go == btnGacha)
		{
			// Every gacha panel except the current one is passed to PlayPopup to close and then
			// deactivated.
			List<UIPopupPanel> closes = new List<UIPopupPanel>();
			for (int i = 0; i < uiPopupPanelGachas.Length; i++)
			{
				if (i != (int)UIPopupPanelManager.CurrentGacha)
				{
					closes.Add(uiPopupPanelGachas[i]);
				}
			}

			UIPopupPanelManager.PlayPopup(uiPopupPanelGachas[(int)UIPopupPanelManager.CurrentGacha], closes.ToArray());

			foreach (UIPopupPanel popup in closes.ToArray())
			{
				popup.SetActive(false);
			}

		}
		else if (go == btnOption)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelOption);
		}
		else if (go == btnInvite)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelInvite);
		}
		else if (go == btnMail)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelMailBox);
		}
		else if (go == btnShop)
		{
			CashShopManager.Instance.PlayShopCash();
		}
	}
}
