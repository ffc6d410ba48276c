/*
 * Popup that offers to post a message to a band. PlayMsgBox fills the labels and stores the band
 * key. The OK click listener added in Awake sends the BandMessage request. A successful reply
 * updates the account's gift point from the response and posts a feed entry with localized texts.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class UIPopupPanelBandPostMsgBox : UIPopupPanel
{
	public delegate void OnMessage();

	public enum MsgType
	{
		MsgTop1,
		MsgTop10
	}

	public UILabel labelBandName;
	public UILabel labelBandMsg;
	public GameObject btnOk;
	public GameObject btnCancel;

	private string m_bandKey;
	private string m_postMsg;
	private string m_imageUrl;
	private OnMessage m_onMessage;

	private void Awake()
	{
		UIEventListener.Get(btnOk).onClick += OnClickFunc;
	}

	public void PlayMsgBox(string bandKey,string bandName,string mainMsg,string postMsg,string imageUrl,OnMessage onOk)
	{
		m_bandKey = bandKey;
		m_postMsg = postMsg;
		m_imageUrl = imageUrl;

		// Names of 10 or more characters are cut to their first 10 and get "..." appended, so a
		// 12-character name shows 10 characters plus the dots.
		if(bandName.Length >= 10)
		{
			bandName = bandName.Substring(0,10);
			bandName += "...";
		}

		labelBandName.text = bandName;
		labelBandMsg.text = mainMsg;
		m_onMessage = onOk;
	}

	private void BandWritePost()
	{
		CSApi.Instance.BandMessage (m_bandKey,BandMessageCallback);
	}

	private void BandMessageCallback(bool isSuccess,int errorCode,string responseData)
	{
		// A failed request returns without changing the gift point or posting the feed.
		if (isSuccess == false)
		{
			return;
		}

		Dictionary<string, object> tmpResponseData = (Dictionary<string, object>)Json.Deserialize (responseData);

		int giftPoint = Convert.ToInt32(tmpResponseData["a76"]);

		AccountManager.Instance.ChangeGiftPoint(giftPoint);
		
		string subTitle = Localization.instance.Get("BandMessage_Post_SubTitle");
		string subText = Localization.instance.Get("BandMessage_Post_SubText");
		
		FacebookManager.Instance.Feed(AccountManager.Instance.LoginInfo.UID, string.Empty, subTitle, subText, "http://games.example/SportsTW/LevelUpIcon.png");
	}
	
	private void OnClickFunc(GameObject go)
	{
		if(go == btnOk)
		{
			BandWritePost ();
		}
	}
}
