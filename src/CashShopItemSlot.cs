/*
 * Shows one shop product in a slot: the item count as its name, the price, an optional gift-point
 * label and an optional sale badge. Play stores the shop type and index, which CashShopType and
 * Index expose to the click handlers of the owning lists. It then fills the labels from
 * CashShopInfoManager using that same type and index. Cash products format the price by price
 * type, while game money and stamina show a plain number.
 */
using UnityEngine;

public class CashShopItemSlot : MonoBehaviourObject
{
	public GameObject btnBuy;
	public UILabel labelName;
    public UILabel labelPrice;
    public UILabel labelGiftPoint;
    public GameObject saleObject;
    public UILabel labelSale;
	
	private CommonDefine.CashShopType m_cashShopType = CommonDefine.CashShopType.None;
    /// <summary>
    /// Stays -1 until Play runs, so Index reads -1 for a slot that was never filled.
    /// </summary>
    private int m_index = -1;
	
	private void Update()
	{
	}
	
	public void Play(CommonDefine.CashShopType type, int index)
	{
		m_cashShopType = type;
		m_index = index;
		
		SetItemInfo(type, index);
        SetSaleInfo(type, index);
	}

    private void SetItemInfo(CommonDefine.CashShopType type, int index)
    {
        // A type outside the three handled here, such as None, leaves all labels unchanged.
        if (type == CommonDefine.CashShopType.GameMoney)
            SetGameMoneyInfo(type, index);

        else if (type == CommonDefine.CashShopType.Cash)
            SetCashInfo(type, index);

        else if (type == CommonDefine.CashShopType.Stamina)
            SetStaminaInfo(type, index);
    }
	
	private void SetCashInfo(CommonDefine.CashShopType type, int index)
	{
		int count = CashShopInfoManager.Instance.GetShopItemCnt(type, index);
		float price = CashShopInfoManager.Instance.GetShopCashPrice(type, index);
        CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
        
        labelName.text = Localization.instance.Get("Number", count);

        // Only Won and Dollor set the price label, and another price type keeps the previous text.
        // Both branches show the price itself as the gift-point value.
        if (priceType == CommonDefine.CashShopPriceType.Won)
        {
            labelPrice.text = Localization.instance.Get("CashShopPriceWon", price);
            // labelGiftPoint is optional per slot, so a slot without one skips this write.
            if (labelGiftPoint != null)
                labelGiftPoint.text = Localization.instance.Get("CashShopGiftPoint", price);
        }
        else if (priceType == CommonDefine.CashShopPriceType.Dollor)
        {
            labelPrice.text = Localization.instance.Get("CashShopPriceDollor", price);
            if (labelGiftPoint != null)
                labelGiftPoint.text = Localization.instance.Get("CashShopGiftPoint", price);
        }
    }

    private void SetGameMoneyInfo(CommonDefine.CashShopType type, int index)
    {
        int count = CashShopInfoManager.Instance.GetShopItemCnt(type, index);
        int price = CashShopInfoManager.Instance.GetShopPrice(type, index);

        labelName.text = Localization.instance.Get("Number", count);
        labelPrice.text = Localization.instance.Get("Number", price);
        
        if (labelGiftPoint != null)
            labelGiftPoint.text = Localization.instance.Get("CashShopGiftPoint", price);
    }

    private void SetStaminaInfo(CommonDefine.CashShopType type, int index)
    {
        int count = CashShopInfoManager.Instance.GetShopItemCnt(type, index);
        int price = CashShopInfoManager.Instance.GetShopPrice(type, index);

        labelName.text = Localization.instance.Get("Number", count);
        labelPrice.text = Localization.instance.Get("Number", price);
        
        if (labelGiftPoint != null)
            labelGiftPoint.text = Localization.instance.Get("CashShopGiftPoint", price);
    }

    private void SetSaleInfo(CommonDefine.CashShopType type, int index)
    {
        // A slot without a sale badge skips the discount lookup, and labelSale is only written
        // when the badge exists.
        if (null == saleObject)
            return;
        
        int discountRate = CashShopInfoManager.Instance.GetDiscountRate(type, index);

        // A discount of 0 or less hides the badge. For example, a rate of 20 shows the badge and
        // fills the Percent text with 20.
        saleObject.SetActive(discountRate > 0);
        
        // activeSelf reflects the SetActive call just above, so this is the same discountRate > 0
        // test.
        if (saleObject.activeSelf)
        {
            labelSale.text = Localization.instance.Get("Percent", discountRate);
        }
    }
	
	public CommonDefine.CashShopType CashShopType	{	get{	return m_cashShopType;	}	}
    public int Index { get { return m_index; } }
}
