/*
 * Offers a final chance to continue a match in exchange for game money or cash. The owner calls
 * Init with the score, the bonus and two callbacks before the panel is shown. OnIn then either
 * ends at once through the cancel callback, when the player can afford neither price, or fills the
 * labels. A buy button sends a purchase request; its reply updates the held currencies and hands
 * the chosen time bonus to the continue callback. Cancel or the back button runs the cancel
 * callback instead, and every path that finishes calls Out.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonDefine;

public class UIPopupPanelFinalChance : UIPopupPanel
{
	public delegate void FinalChanceCallback(float time);
	public delegate void FinalChanceCancelCallback();

	public UILabel  labelScore = null;
	public UILabel  labelBestScore = null;
	public UILabel	labelScoreBonus = null;
	public UILabel  labelGameMoney = null;
	public UILabel  labelCash = null;
	public GameObject  btnBuyGameMoney = null;
	public GameObject  btnBuyCash = null;
	public GameObject  btnCancel = null;
	/// <summary>
	/// Remembers which currency the pending purchase used, so BuyFinalMatchItemCallback can choose
	/// the time bonus; reset to None each time the panel opens.
	/// </summary>
	CommonDefine.CostType m_costType = CommonDefine.CostType.None;
	
	float m_score = 0f;
	float m_scoreBonus = 0.0f;
	
	FinalChanceCallback m_finalChanceCallback = null;
	FinalChanceCancelCallback m_finalChanceCancelCallback = null;
	
	private void Awake()
	{
		UIEventListener.Get(btnBuyGameMoney).onClick += OnClickFunc;
		UIEventListener.Get(btnBuyCash).onClick += OnClickFunc;
		UIEventListener.Get(btnCancel).onClick += OnClickFunc;
	}
		
	protected override void OnIn(bool isFirstCall)
	{
		m_costType = CommonDefine.CostType.None;
		
		// Ends early only when both currencies are short; being able to pay either price is enough
		// to show the offer.
		if(AccountManager.Instance.LoginInfo.GameMoney < ContentsDefine.i32FinalMatchItemGameMoney && AccountManager.Instance.LoginInfo.Cash < ContentsDefine.i32FinalMatchItemCash)
		{
			// 무과금 유저거나 재화 부족이라면..
			if(m_finalChanceCancelCallback != null)
				m_finalChanceCancelCallback();
			
			Out();
			return;
		}
		
		string currentGameText = Localization.instance.Get(GameData.Instance.CurrentGame.ToString());
		float bestScore = AccountManager.Instance.GetSportBestScore(GameData.Instance.CurrentGame);
				
		// Turns the fraction into a value one hundred times larger, floored to one decimal: 0.05
		// gives 50.1, floored to 50, then 5.0. The added 0.1 keeps a product such as 49.9999 from
		// flooring to 49. The field is overwritten, so Init must supply a fresh fraction before
		// each opening.
		int tmpBonus = Mathf.FloorToInt(m_scoreBonus * 1000.0f + 0.1f);
		m_scoreBonus = 0.1f * tmpBonus;
		
		labelScore.text = Localization.instance.Get("Number", Mathf.Max(0, m_score));
		labelBestScore.text = Localization.instance.Get("Number", Mathf.Max(0, bestScore));
		labelScoreBonus.text = Localization.instance.Get("FinalChance_ScoreBonus", m_scoreBonus);
		labelGameMoney.text = Localization.instance.Get("Number", ContentsDefine.i32FinalMatchItemGameMoney);
		labelCash.text = Localization.instance.Get("Number", ContentsDefine.i32FinalMatchItemCash);
	}
	
	protected override void OnUpdate()
	{
		if(InputHelper.IsPressedBackButton)
		{
			// The simulated click does not pass through UIButtonSound, so the cancel button's clip
			// is played here before handling it like a tap on cancel.
			UIButtonSound uis = btnCancel.GetComponent<UIButtonSound>();
			if(uis != null && uis.audioClip != null)
				AudioManager.Instance.PlayAudioClip(uis.audioClip, false, true);
			
			OnClickFunc(btnCancel);
		}
	}
	
	public void Init(float score, float scoreBonus, FinalChanceCallback finalChanceCallback, FinalChanceCancelCallback finalChanceCancelCallback)
	{
		m_score = score;
		m_scoreBonus = scoreBonus;
		
		m_finalChanceCallback = finalChanceCallback;
		m_finalChanceCancelCallback = finalChanceCancelCallback;
	}
	
	void BuyFinalMatchItem(CommonDefine.CostType costType)
	{
		// Stored before the request goes out because the reply callback only receives success,
		// code and body.
		m_costType = costType;
		CSApi.Instance.BuyFinalMatchItem(costType, BuyFinalMatchItemCallback);
	}
	
	void BuyFinalMatchItemCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(isSuccess == false)
		{
			// Only the two shortage codes show a message; any failure returns with the panel still
			// open and no callback run.
			if(errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Error_LackGameMoney"));
			}
			else if(errorCode == (int)DaltaRio.eErrorCode.LackCash)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Error_LackCash"));
			}
			return;
		}
		
		Dictionary<string, object> receiveData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
		
		// Each held amount is applied only if its key is present in the reply.
		if(receiveData.ContainsKey("a74"))
		{
			int currHoldGameMoney = System.Convert.ToInt32(receiveData["a74"]);
			AccountManager.Instance.LoginInfo.ChangeGameMoney(currHoldGameMoney);
		}
		
		if(receiveData.ContainsKey("a75"))
		{
			int currHoldCash = System.Convert.ToInt32(receiveData["a75"]);
			AccountManager.Instance.LoginInfo.ChangeCash(currHoldCash);
		}
		
		if(receiveData.ContainsKey("a76"))
		{
			int currHoldGiftPoint = System.Convert.ToInt32(receiveData["a76"]);
			AccountManager.Instance.ChangeGiftPoint(currHoldGiftPoint);
		}		

		// A cash purchase grants finalchance_timebonus_cash; any other cost type, game money
		// included, grants finalchance_timebonus.
		if(m_costType == CommonDefine.CostType.Cash)
		{
			if(m_finalChanceCallback != null)
				m_finalChanceCallback(CommonDefine.finalchance_timebonus_cash);
		}
		else
		{
			if(m_finalChanceCallback != null)
				m_finalChanceCallback(CommonDefine.finalchance_timebonus);
		}
		
		Out();
	}
	
	private void OnClickFunc(GameObject go)
	{
		if(go == btnBuyGameMoney)
		{
			BuyFinalMatchItem(CommonDefine.CostType.GameMoney);
		}
		else if(go == btnBuyCash)
		{
			BuyFinalMatchItem(CommonDefine.CostType.Cash);
		}
		else if(go == btnCancel)
		{
			if(m_finalChanceCancelCallback != null)
				m_finalChanceCancelCallback();
			
			Out();
		}
	}
}
