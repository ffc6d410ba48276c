/*
 * Play sets the gacha type and Refresh shows the free ticket count and price. The buy button opens
 * a confirm popup; its OK sends BuyGacha with whether a free ticket will be used, and
 * BuyGachaCallback applies the server's answer: money values, ticket use, the new character or
 * equipment, then rebuilds the matching list through ContentsSelectCharacter or
 * ContentsSelectEquipment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The first slot of the character and equipment lists: a draw (gacha) of one random character or
/// equipment of the current sport, paid with a free ticket when the player has one, else at the
/// price the server's service data gave. The drawn item joins the list.
/// </summary>
public class ContentsSelectGachaSlot : MonoBehaviourObject
{
	public ContentsSelectCharacter contentsSelectCharacter;
	public ContentsSelectEquipment contentsSelectEquipment;

	public GameObject btnBuy;
	public UILabel labelPrice;
	public UILabel labelFreeCount;
	public UISprite spriteCostType;

	public AudioClip gachaAudioClip;

	private CommonDefine.GachaType m_gachaType = CommonDefine.GachaType.Char_Once;

	private void Awake()
	{
		UIEventListener.Get(btnBuy).onClick += OnClickFunction;
	}

	public void Play(CommonDefine.GachaType gachaType)
	{
		m_gachaType = gachaType;
		Refresh();
	}

	public void Refresh()
	{
		int freeCount = FreeTicketCount();
		// The ticket count label is hidden when there are none.
		labelFreeCount.gameObject.SetActive(freeCount > 0);
		labelFreeCount.text = Localization.instance.Get("Number", freeCount);

		AccountData.GachaCostInfo costInfo = AccountManager.Instance.GetGachaCostInfo(m_gachaType);
		// Without cost info the price label and icon keep their previous contents.
		if (costInfo != null)
		{
			labelPrice.text = Localization.instance.Get("Number", costInfo.Cost);
			spriteCostType.spriteName = string.Format("Icon_{0}", costInfo.CostType.ToString());
		}
	}

	private bool IsCharacterGacha
	{
		// Only these two types count as character draws; any other type uses equipment tickets.
		get { return m_gachaType == CommonDefine.GachaType.Char_Once || m_gachaType == CommonDefine.GachaType.Char_Normal_Once; }
	}

	private int FreeTicketCount()
	{
		return IsCharacterGacha ? AccountManager.Instance.GachaCharTicket : AccountManager.Instance.GachaEquipTicket;
	}

	private void Buy()
	{
		AccountData.GachaCostInfo costInfo = AccountManager.Instance.GetGachaCostInfo(m_gachaType);
		// With a ticket, or no cost info, the popup shows the free text.
		string text = (FreeTicketCount() > 0 || costInfo == null)
			? Localization.instance.Get("MessageBox_Gacha_Free")
			: Localization.instance.Get("MessageBox_Gacha_" + costInfo.CostType.ToString(), costInfo.Cost);
		MessageBoxManager.Instance.PlayOkCancelPopup(text, BuyOk, null);
	}

	private void BuyOk()
	{
		// Whether a ticket is used is decided again when OK is pressed.
		CSApi.Instance.BuyGacha(m_gachaType, FreeTicketCount() > 0, BuyGachaCallback);
	}

	// a74 game money, a75 cash, b67 the drawn item (GachaItemID), IsUseFree; a character: a40, b02 level; an equipment: a49, b03 level, a50 durability.
	private void BuyGachaCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			// Only a lack of game money or cash opens a shop; other errors just return.
			if (errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
			{
				CashShopManager.Instance.PlayShopGameMoney();
			}
			else if (errorCode == (int)DaltaRio.eErrorCode.LackCash)
			{
				CashShopManager.Instance.PlayShopCash();
			}
			return;
		}

		Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
		AccountManager.Instance.LoginInfo.ChangeGameMoney(System.Convert.ToInt32(result["a74"]));
		AccountManager.Instance.LoginInfo.ChangeCash(System.Convert.ToInt32(result["a75"]));

		// A ticket is subtracted only when the server reports free use, not from the local guess.
		if (System.Convert.ToBoolean(result["IsUseFree"]))
		{
			if (IsCharacterGacha)
			{
				AccountManager.Instance.AddGachaCharTicket(-1);
			}
			else
			{
				AccountManager.Instance.AddGachaEquipTicket(-1);
			}
		}

		string itemName = string.Empty;
		// The presence of a40 alone decides character versus equipment.
		if (result.ContainsKey("a40"))
		{
			int charId = System.Convert.ToInt32(result["a40"]);
			GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);
			if (charInfo != null)
			{
				GameCharacterManager.Instance.AddCharacter(charInfo.GameType, charId, System.Convert.ToInt32(result["b02"]));
				itemName = charInfo.Name;
			}
			// The list is rebuilt even for an unknown id, in which case the success message shows
			// an empty name.
			contentsSelectCharacter.MakeCharacterInfos(GameData.Instance.CurrentGame);
		}
		else
		{
			int equipId = System.Convert.ToInt32(result["a49"]);
			EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipId);
			if (equipInfo != null)
			{
				EquipmentManager.Instance.AddEquipment(equipInfo.GameType, equipId, System.Convert.ToInt32(result["b03"]), System.Convert.ToInt32(result["a50"]));
				itemName = equipInfo.Name;
			}
			contentsSelectEquipment.MakeEquipmentInfos(GameData.Instance.CurrentGame);
		}

		MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Gacha_Success", itemName));
		AudioManager.Instance.PlayAudioClip(gachaAudioClip);
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnBuy)
		{
			Buy();
		}
	}
}
