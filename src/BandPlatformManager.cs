using UnityEngine;
using System;

/// <summary>
/// The game's wrapper over the BAND SDK. Requests go to the SDK; its answers come back through
/// BandListener into ResponseBandMsg, which hands them to the waiting callback and to
/// onBandMsgCallback.
/// </summary>
public class BandPlatformManager
{
	////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Every BAND answer: message kind, outcome, and the SDK's JSON text.
	/// </summary>
	public Action<BandCommon.MsgType, BandCommon.MsgResutType, string> onBandMsgCallback;

	private Action<BandCommon.MsgResutType, string> m_disconnectCallback;

	////////////////////////////////////////////////////////////////////////////////////////

	private static BandPlatformManager m_instance = null;

	public static BandPlatformManager Instance
	{
		get {
			if (m_instance == null) {
				m_instance = new BandPlatformManager();
			}
			return m_instance;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Unlinks the BAND account; callback gets the outcome once the SDK answers.
	/// </summary>
	public void BandDisconnect(Action<BandCommon.MsgResutType, string> callback)
	{
		m_disconnectCallback = callback;
		BandSDK.Disconnect();
	}

	/// <summary>
	/// An SDK answer (from BandListener). A disconnect answer goes to the BandDisconnect callback
	/// first, once; every answer then goes to onBandMsgCallback.
	/// </summary>
	public void ResponseBandMsg(BandCommon.MsgType msgType, BandCommon.MsgResutType resultType, string result)
	{
		if (msgType == BandCommon.MsgType.Disconnect && m_disconnectCallback != null)
		{
			Action<BandCommon.MsgResutType, string> callback = m_disconnectCallback;
			m_disconnectCallback = null;
			callback(resultType, result);
		}

		if (onBandMsgCallback != null)
		{
			onBandMsgCallback(msgType, resultType, result);
		}
	}
}
