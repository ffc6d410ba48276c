/*
 * Defines two cash shop records: a time-limited bonus that checks its own validity window, and a
 * plain shop entry whose prices, discount, product ID and hot deal settings are copied from
 * constructor arguments.
 */
using System;

//==============================================================================
public class CashShopBonusInfo
{
	private CommonDefine.GiftItemID bonusType;
	private int amount;
	private DateTime beginTime;
	private DateTime endTime;

	//----------------------------------------------------------------------------
	public CashShopBonusInfo(CommonDefine.GiftItemID _bonusType, int _amount, DateTime _beginTime, DateTime _endTime)
	{
		bonusType = _bonusType;
		amount = _amount;
		beginTime = _beginTime;
		// The window closes five minutes before the given end, so an end of 12:00 makes the bonus
		// expire from 11:55.
		endTime = _endTime.AddMinutes(-5);
	}

	//----------------------------------------------------------------------------
	public bool IsTimeOver()
	{
		// Uses local time; the bonus is active only while beginTime <= now < endTime, so it
		// reports over both before it starts and after it ends.
		DateTime now = DateTime.Now;
		if( beginTime <= now && now < endTime )
			return false;

		return true;
	}

	//----------------------------------------------------------------------------
	// Property
	public CommonDefine.GiftItemID BonusType { get { return bonusType; } }
	public int Amount { get { return amount; } }
}

public class CashShopInfo
{
	public int shopIndex;
	public int shopItemCnt;
	public int price;
	public int iconIndex;
	public int cashPriceGoolge;
	public int cashPriceIos;
	public int discountRate;
	public string productId;
	public CommonDefine.HotDealType hotDealType;
	public int hotDealRefItemCnt;
	public int packageItemId;

	public CashShopInfo(int _shopIndex, int _shopItemCnt, int _price, int _iconIndex, int _cashPriceGoogle, int _cashPriceIos, int _discountRate, string _productId, CommonDefine.HotDealType _hotDealType, int _hotDealRefItemCnt, int _packageItemId)
	{
		shopIndex = _shopIndex;
		shopItemCnt = _shopItemCnt;
		price = _price;
		iconIndex = _iconIndex;
		// The Google price argument is stored in cashPriceGoolge.
		cashPriceGoolge = _cashPriceGoogle;
		cashPriceIos = _cashPriceIos;
		discountRate = _discountRate;
		productId = _productId;
		hotDealType = _hotDealType;
		hotDealRefItemCnt = _hotDealRefItemCnt;
		packageItemId = _packageItemId;
	}
}
