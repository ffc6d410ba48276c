/*
 * Play stores the sport and equipment id, then Refresh rebuilds the slot from three lookups: the
 * equipment's table info, the owned copy (null when not owned) and its store entry (null when not
 * sold). Update calls UpdateTrainingInfo every frame, which draws the countdown while a training
 * runs and calls Refresh once when it finishes. Every button reaches OnClickFunction; buying,
 * reselling and instant completion first open a confirm popup, and its OK callback hands the work
 * to ContentsSelectEquipment.
 */
using UnityEngine;

/// <summary>
/// One equipment of the equipment list: its name, grade, level and durability; for an owned one
/// select, level up (training), repair and resell, or the training's countdown and its completion;
/// for one not owned its price and the buy button of its currency, locked below the store's user
/// level.
/// </summary>
public class ContentsSelectEquipmentSlot : MonoBehaviourObject
{
	public ContentsSelectEquipment contentsSelectEquipment;

	public GameObject btnSelect;
	public GameObject btnBuy;
	public GameObject btnCashBuy;
	public GameObject btnCandy;
	public GameObject btnLevelUp;
	public GameObject btnRepair;
	public GameObject btnResell;
	public GameObject btnTrainingConfirm;
	public GameObject btnImmediateTrainingComplete;
	public GameObject btnUnserviceability;

	public GameObject selected;
	public GameObject lockObj;
	public GameObject trainingObj;

	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelDurability;
	public UILabel labelPrice;
	public UILabel labelCashPrice;
	public UILabel labelCandyPrice;
	public UILabel labelLock;
	public UILabel labelTrainingTime;
	public UILabel labelImmediateTrainingPrice;

	public UISprite spriteGrade;
	public UITexture texEquip;

	private CommonDefine.Game m_game;
	private int m_equipmentId;

	public int EquipmentId { get { return m_equipmentId; } }

	private void Awake()
	{
		// btnUnserviceability is left out of this array, so it gets no click handler and only
		// marks a training under way.
		GameObject[] buttons = { btnSelect, btnBuy, btnCashBuy, btnCandy, btnLevelUp, btnRepair, btnResell, btnTrainingConfirm, btnImmediateTrainingComplete };
		foreach (GameObject button in buttons)
		{
			UIEventListener.Get(button).onClick += OnClickFunction;
		}
	}

	private void Update()
	{
		UpdateTrainingInfo();
	}

	public void Play(CommonDefine.Game game, int equipmentId)
	{
		m_game = game;
		m_equipmentId = equipmentId;

		Refresh();
	}

	public void Refresh()
	{
		// Refresh reads info.Name with no null check, so m_equipmentId must have an EquipmentInfo.
		EquipmentInfo info = EquipmentInfoManager.Instance.GetEquipmentInfo(m_equipmentId);
		Equipment equipment = EquipmentManager.Instance.GetEquipment(m_game, m_equipmentId);
		EquipmentStoreInfo storeInfo = EquipmentInfoManager.Instance.GetEquipmentStoreInfo(m_equipmentId);
		int userLevel = AccountManager.Instance.LoginInfo.Level;

		labelName.text = info.Name;
		spriteGrade.spriteName = CommonSpriteName.GetEquipGrade(info.EquipType);
		texEquip.mainTexture = EquipmentResources.Instance.GetImageTexture(info.AssetID);
		// An equipment not owned shows level 1.
		labelLevel.text = Localization.instance.Get("Character_Level", (equipment != null) ? equipment.Level : 1);
		labelDurability.gameObject.SetActive(equipment != null);

		// Owned-only buttons are hidden first so each branch below turns on just its own; the buy
		// buttons and lock are set outright next.
		btnSelect.SetActive(false);
		btnLevelUp.SetActive(false);
		btnRepair.SetActive(false);
		btnResell.SetActive(false);
		btnTrainingConfirm.SetActive(false);
		btnUnserviceability.SetActive(false);
		selected.SetActive(false);

		// Game money is the currency of an equipment that the store does not sell.
		CommonDefine.CostType costType = (storeInfo != null) ? storeInfo.GetCostType(userLevel) : CommonDefine.CostType.GameMoney;
		// At most one buy button shows: for an unowned, sold equipment whose cost type at this
		// user level is Cash, only btnCashBuy; an owned or unsold one shows none.
		btnBuy.SetActive(equipment == null && storeInfo != null && costType == CommonDefine.CostType.GameMoney);
		btnCashBuy.SetActive(equipment == null && storeInfo != null && costType == CommonDefine.CostType.Cash);
		btnCandy.SetActive(equipment == null && storeInfo != null && costType == CommonDefine.CostType.Candy);
		// The lock overlay only covers the buy button; BuyOk still buys below the level, with
		// Ignore.
		lockObj.SetActive(equipment == null && storeInfo != null && !storeInfo.IsBuyConditionCheck(userLevel));

		if (equipment == null)
		{
			if (storeInfo != null)
			{
				// One price string goes to all three labels, since only the matching one is
				// visible.
				string price = Localization.instance.Get("Number", storeInfo.GetCost(userLevel));
				labelPrice.text = price;
				labelCashPrice.text = price;
				labelCandyPrice.text = price;
				labelLock.text = Localization.instance.Get("Buy_Lock_Level", storeInfo.ConditionUserLev);
			}
			// An unowned equipment stops here, before durability and the owned buttons; if the
			// store does not sell it, no button shows at all.
			return;
		}

		labelDurability.text = string.Format("{0}/{1}", equipment.Durability, CommonDefine.ContentsDefine.EquipDurabilityMax);

		// Equipment bought with candies is never resold.
		bool isResell = (storeInfo == null || storeInfo.CostType != CommonDefine.CostType.Candy);

		// During a training only resell and either the confirm (finished) or the busy marker show,
		// so select, level up and repair stay hidden.
		TrainingInfo trainingInfo = EquipmentManager.Instance.TrainingSystem.GetTrainingInfo(m_equipmentId);
		if (trainingInfo != null)
		{
			btnResell.SetActive(isResell);
			btnTrainingConfirm.SetActive(trainingInfo.IsComplete);
			btnUnserviceability.SetActive(!trainingInfo.IsComplete);
		}
		else
		{
			// The selected marker and the select button are exclusive.
			bool isSelected = m_equipmentId == EquipmentManager.Instance.GetCurrentEquipmentID(m_game);
			selected.SetActive(isSelected);
			btnSelect.SetActive(!isSelected);
			// Level up disappears once the equip type's max level is reached.
			btnLevelUp.SetActive(!EquipmentInfoManager.Instance.IsMaxLevel(info.EquipType, equipment.Level));
			// Repair shows only below full durability.
			btnRepair.SetActive(equipment.Durability < CommonDefine.ContentsDefine.EquipDurabilityMax);
			btnResell.SetActive(isResell);
		}
	}

	/// <summary>
	/// The countdown of an unfinished training (hours are not wrapped at 24, so whole days count in
	/// the hours, as in the character slot's); the buttons are redrawn once when it ends.
	/// </summary>
	private void UpdateTrainingInfo()
	{
		bool isTraining = false;

		TrainingInfo trainingInfo = EquipmentManager.Instance.TrainingSystem.GetTrainingInfo(m_equipmentId);
		if (trainingInfo != null)
		{
			if (!trainingInfo.IsComplete)
			{
				EquipmentInfo info = EquipmentInfoManager.Instance.GetEquipmentInfo(m_equipmentId);
				// A negative remaining time is shown as 0.
				int left = Mathf.Max(0, trainingInfo.RemainTime);
				// Example: 90061 seconds left gives 90061/3600 = 25 hours, (90061/60)%60 = 1
				// minute, 90061%60 = 1 second, "25:01:01".
				labelTrainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", left / 3600, (left / 60) % 60, left % 60);
				labelImmediateTrainingPrice.text = Localization.instance.Get("Contetns_Select_Training_ImmediatelyCompletion", EquipmentInfoManager.Instance.GetLevelUpIgnoreCost(info.EquipType, trainingInfo.NextLevel));
				isTraining = true;
			}
			else if (trainingObj.activeSelf)
			{
				Refresh();
			}
		}

		trainingObj.SetActive(isTraining);
	}

	private void Select()
	{
		// Any training info, finished or not, blocks selection until it is confirmed.
		if (EquipmentManager.Instance.TrainingSystem.GetTrainingInfo(m_equipmentId) != null)
		{
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Equipment_Training_Select"));
			return;
		}
		contentsSelectEquipment.ChooseEquip(m_equipmentId);
	}

	private void Buy()
	{
		EquipmentStoreInfo storeInfo = EquipmentInfoManager.Instance.GetEquipmentStoreInfo(m_equipmentId);
		EquipmentInfo info = EquipmentInfoManager.Instance.GetEquipmentInfo(m_equipmentId);
		int userLevel = AccountManager.Instance.LoginInfo.Level;

		// The popup key ends in the cost type, e.g. MessageBox_BuyEquipment_Cash; storeInfo is
		// non-null here because the buy buttons only show for a sold equipment.
		string text = Localization.instance.Get("MessageBox_BuyEquipment_" + storeInfo.GetCostType(userLevel).ToString(), storeInfo.GetCost(userLevel), info.Name);
		MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.BuyEquipment, text, BuyOk, null);
	}

	/// <summary>
	/// Below the store's user level the equipment is bought at the price for skipping the
	/// condition (Ignore), else at its price (Check).
	/// </summary>
	private void BuyOk()
	{
		EquipmentStoreInfo storeInfo = EquipmentInfoManager.Instance.GetEquipmentStoreInfo(m_equipmentId);
		// The level condition is checked again when OK is pressed.
		bool isCondition = storeInfo.IsBuyConditionCheck(AccountManager.Instance.LoginInfo.Level);
		contentsSelectEquipment.BuyEquip(storeInfo.StoreIndex, isCondition ? CommonDefine.ConditionCheckType.Check : CommonDefine.ConditionCheckType.Ignore);
	}

	private void Resell()
	{
		Equipment equipment = EquipmentManager.Instance.GetEquipment(m_game, m_equipmentId);
		// The resell price comes from the level cost table by equip type and the owned level;
		// Resell is reachable only for owned equipment.
		float price = EquipmentInfoManager.Instance.GetResellingPrice(equipment.EquipmentInfoData.EquipType, equipment.Level);
		MessageBoxManager.Instance.PlayOkCancelPopup(Localization.instance.Get("MessageBox_Equipment_Resell", price), ResellOk, null);
	}

	private void ResellOk()
	{
		contentsSelectEquipment.SellEquip(m_equipmentId);
	}

	private void ImmediateTrainingComplete()
	{
		TrainingInfo trainingInfo = EquipmentManager.Instance.TrainingSystem.GetTrainingInfo(m_equipmentId);
		EquipmentInfo info = EquipmentInfoManager.Instance.GetEquipmentInfo(m_equipmentId);
		// Currency and price are those for reaching the training's next level.
		CommonDefine.CostType costType = EquipmentInfoManager.Instance.GetLevelUpIgnoreCostType(info.EquipType, trainingInfo.NextLevel);
		string sCostType = Localization.instance.Get(string.Format("GiftItem_{0}", costType.ToString()));
		float ignoreCost = EquipmentInfoManager.Instance.GetLevelUpIgnoreCost(info.EquipType, trainingInfo.NextLevel);

		MessageBoxManager.Instance.PlayOkCancelPopup(Localization.instance.Get("MessageBox_Training_ImmediateComplete", sCostType, ignoreCost), ImmediateTrainingCompleteOk, null);
	}

	private void ImmediateTrainingCompleteOk()
	{
		// Immediate pays the ignore cost; the confirm button below sends Complete for a finished
		// training.
		contentsSelectEquipment.LevelUpEquip(m_equipmentId, CommonDefine.TrainingAction.Immediate);
	}

	private void OnClickFunction(GameObject go)
	{
		// The three buy buttons share Buy because the store entry decides the currency.
		if (go == btnSelect) Select();
		else if (go == btnBuy || go == btnCashBuy || go == btnCandy) Buy();
		else if (go == btnLevelUp) contentsSelectEquipment.PlayPopupUpgrade(m_equipmentId);
		else if (go == btnRepair) contentsSelectEquipment.PlayPopupRepair(m_equipmentId);
		else if (go == btnResell) Resell();
		else if (go == btnTrainingConfirm) contentsSelectEquipment.LevelUpEquip(m_equipmentId, CommonDefine.TrainingAction.Complete);
		else if (go == btnImmediateTrainingComplete) ImmediateTrainingComplete();
	}
}
