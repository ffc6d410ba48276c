/*
 * Shows popups for results that BandPlatformManager reports through onBandMsgCallback, which Start
 * subscribes to. A successful post, message or invitation shows a localized confirmation. A
 * failure shows a localized error chosen by result_code, or else the server's own message, and a
 * certification error logs the user out and sends them back to the title.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class SportBandListener : MonoBehaviour {

	BandCommon.MsgType      m_lastMsgType;
	BandCommon.MsgResutType m_lastMsgResultType;
	BandCommon.ErrorCode	m_lastErrorCode;
	
	#region MonoBehaviour functions
	void Start ()
	{
		BandPlatformManager.Instance.onBandMsgCallback += MessageCallback;
	}
	#endregion
	
	#region Private functions
	
	void MessageCallback(BandCommon.MsgType msgType, BandCommon.MsgResutType resultType, string result)
	{
		if(string.IsNullOrEmpty(result))
			return;
		
		Dictionary<string, object> dictResponse = (Dictionary<string, object>)Json.Deserialize(result);
		// If result_code is missing, m_lastErrorCode keeps the value from the previous message.
		if(dictResponse.ContainsKey("result_code"))
		{
			m_lastErrorCode = (BandCommon.ErrorCode)System.Convert.ToInt32(dictResponse["result_code"]);
		}
		
		m_lastMsgType = msgType;
		m_lastMsgResultType = resultType;
		
		if(resultType == BandCommon.MsgResutType.Success)
		{	
			if(msgType == BandCommon.MsgType.WritePost)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_BandPost_Success"));
			}
			else if(msgType == BandCommon.MsgType.Message)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_BandSuccess"));
			}
			else if(msgType == BandCommon.MsgType.Invitation)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_BandSuccess"));
			}
		}
		else
		{
			
			// Formatting an enum value yields its name, so the key becomes MessageBox_BandError_
			// followed by that name, e.g. MessageBox_BandError_Certification_Error.
			if( System.Enum.IsDefined(typeof(BandCommon.ErrorCode), m_lastErrorCode) )
			{
				string strMsg = Localization.instance.Get(string.Format("MessageBox_BandError_{0}", m_lastErrorCode));
				MessageBoxManager.Instance.PlayOkPopup(strMsg, ErrorMsgOk);
			}
			else if(dictResponse.ContainsKey("result_data"))
			{
				Dictionary<string, object> dictErrorResponse = (Dictionary<string, object>)dictResponse["result_data"];
				if(dictErrorResponse.ContainsKey("message"))
				{
					string errorMsg = System.Convert.ToString(dictErrorResponse["message"]);
					MessageBoxManager.Instance.PlayOkPopup(errorMsg);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs when the error popup is closed; only Certification_Error does anything: it logs out of
	/// Facebook and returns to Title with Title.isShowAgreement set to false.
	/// </summary>
	void ErrorMsgOk()
	{
		switch(m_lastErrorCode)
		{
		case BandCommon.ErrorCode.Certification_Error:
			FacebookManager.Instance.Logout();
			SceneManager.Instance.ChangeScene(SceneManager.Scene.Title);
			Title.isShowAgreement = false;
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// True for the same three types that get a success popup.
	/// </summary>
	bool IsShowMessageType(BandCommon.MsgType msgType)
	{
		if(msgType == BandCommon.MsgType.WritePost || 
		   msgType == BandCommon.MsgType.Invitation ||
		   msgType == BandCommon.MsgType.Message)
		{
			return true;
		}
		return false;
	}
	#endregion
}
