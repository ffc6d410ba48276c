/*
 * Runs a two-step Google Play purchase through a game server and keeps failed validations on disk
 * for retry. ConsumPurchase stores the purchase context in fields and fetches a purchase token
 * from the step-one URL, which goes to GoogleIAB.purchaseProduct; ConsumProduct later sends the
 * store receipt and that context to the final URL. Request bodies are JSON encrypted with
 * PacketEncryptor, and responses are decrypted the same way. If the final request fails on the
 * network, the purchase is queued in m_listdictPruchaseData and saved to a cache file that Init
 * reloads and RestoreConsumProduct drains one entry at a time. Results reach callers through
 * PurchaseCompleteEvent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using DaltaRio;

public class InAppManager : MonoBehaviour
{
    /// <summary>
    /// Raised with success flag, server error code and decrypted response text; every failure that
    /// happens before a validation response arrives passes false, 0 and null.
    /// </summary>
    public static event Action<bool, int, string> PurchaseCompleteEvent;

	/// <summary>
	/// Used only as the file name returned by GetSendPaymentInfoFilePath.
	/// </summary>
	private const string SendPaymentKey = "SendPaymentInfo";
	
	private static InAppManager ms_instance;
	
	private string m_platformToken;
	private string m_uId;

	private float m_fPrice;

	private string m_strProductID = string.Empty ;
	private string m_strPurchaseData = string.Empty ;
	private string m_strSignature = string.Empty ;
	private string m_strPurchaseToken = string.Empty ;
	/// <summary>
	/// SignData and TxID are never sent in a request; they are only read from the saved file by
	/// LoadJson and written back to it by MakeJson.
	/// </summary>
	private string m_strSignData = string.Empty ;
	private string m_strTxID = string.Empty;

	private CommonDefine.PurchaseType m_purchaseType;
	private string m_strToUID = string.Empty ;

	private CommonDefine.Game m_GameType = CommonDefine.Game.None;
	private CommonDefine.PassiveBuffType m_PassiveType = CommonDefine.PassiveBuffType.None;

	private string dev_urlInappFinal = string.Empty ;
	private string dev_urlInappStep1 = string.Empty ;

	/// <summary>
	/// Queue of purchases whose validation could not be sent: filled by LoadJson and MakeJson,
	/// taken from the front by RestoreConsumProduct, and the content MakeJson writes back to the
	/// cache file.
	/// </summary>
	private List<Dictionary<string, object>> m_listdictPruchaseData = new List<Dictionary<string, object>>();
	private List<string> m_arrSendPaymentInfo = new List<string>();

	public static InAppManager Instance
	{
		get
		{
			// Prefers an instance already in the scene; otherwise builds a GameObject that
			// survives scene loads and carries InAppListener alongside this component.
			if(null == ms_instance)
			{
				ms_instance = FindObjectOfType(typeof(InAppManager)) as InAppManager;
				if(null == ms_instance)
				{
					GameObject obj = new GameObject("InAppManager");
					DontDestroyOnLoad(obj);
					obj.AddComponent<InAppListener>();
					ms_instance = obj.AddComponent<InAppManager>();
				}
				
			}
			return ms_instance;
		}
	}

	/// <summary>
	/// Loads the saved queue before billing starts, so retry entries are ready for
	/// RestoreConsumProduct. Calling it twice queues the saved entries twice, because LoadJson
	/// appends without clearing the list.
	/// </summary>
	public void Init(string[] arryProduct)
	{		
		PurchaseDataLoad();
		string key = "GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init(key);
	}

	public void ConsumPurchase(string platformToken, string uId,string strProductId, float fPrice,
	                           CommonDefine.PurchaseType purchaseType,string toUId,
	                           CommonDefine.Game _game = CommonDefine.Game.None,
	                           CommonDefine.PassiveBuffType _passiveType = CommonDefine.PassiveBuffType.None)
	{
		// The fields hold one purchase at a time; ConsumProduct and MakeJson read them later, so a
		// new call replaces what those steps will send.
		ProductID = strProductId;
		PurchaseType = purchaseType;
		ToUID = toUId;
		Price = fPrice;
		PlatformToken = platformToken;
		UID = uId;
		GameType = _game;
		PassiveType = _passiveType;

		// Enums travel as their integer values; Price is kept in a field but not sent.
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("PlatformToken",platformToken);
		dict.Add("UID",uId);
		dict.Add("ProductID",strProductId);
		dict.Add("PurchaseType",(int)purchaseType);
		dict.Add("ToUID",toUId);
		dict.Add("SportsType",(int)_game );
		dict.Add("PassiveBuffID",(int)_passiveType );
		
		var s = Json.Serialize(dict);	
		StartCoroutine(RequestConsumPurchase(s));
	}

	IEnumerator RequestConsumPurchase(string msg)
	{
		WWWForm form = new WWWForm( );
		
		Hashtable headers = new Hashtable();
		headers.Add("Content-Type","text/application/json");
		WWW www = new WWW(dev_urlInappStep1,DaltaRio.PacketEncryptor.Encrypt(msg,true),headers);
		
		yield return www;
		
		bool isWWWSuccess = (www != null && string.IsNullOrEmpty(www.error));
		
		if(isWWWSuccess)
		{
			string strTemp = PacketEncryptor.Decrypt(www.bytes,true);
			Response_ConsumPurchase(strTemp);
		}
		else
		{
			PurchaseError(); 
		}
	}

	private void Response_ConsumPurchase(string strJson)
	{	
		// The response must be a JSON object with Result, and with PurchaseToken when Result is
		// true; a missing key throws KeyNotFoundException.
		Dictionary<string, object> root = (Dictionary<string, object>)Json.Deserialize(strJson);

		bool result = Convert.ToBoolean(root["Result"]);
		if (result)
		{
			var purchaseToken = Convert.ToString(root["PurchaseToken"]);
			// Kept so ConsumProduct and MakeJson send the same token along with the receipt.
			PurchaseToken = purchaseToken;

			// 결제 진행
			// The server-issued token goes to Google Play as the developer payload, so the receipt
			// can be tied back to this request.
			GoogleIAB.purchaseProduct(ProductID,purchaseToken);
		}
		else
		{
			PurchaseError();
		}
	}

	/// <summary>
	/// PurchaseData and Signatrue must be set through their public setters before this call;
	/// everything else comes from the fields that ConsumPurchase and Response_ConsumPurchase
	/// filled. The receipt parts sit in a nested PurchaseInfo object.
	/// </summary>
	public void ConsumProduct()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();	
		Dictionary<string, object> dictInnerPurchaseInfo = new Dictionary<string, object>();	

		dictInnerPurchaseInfo.Add("AppID","com.valredor.facebook.sports_taiwan");
		dictInnerPurchaseInfo.Add("ProductID",ProductID);		
		dictInnerPurchaseInfo.Add("PurchaseData",PurchaseData);
		dictInnerPurchaseInfo.Add("Signature",Signatrue);
		
		dict.Add("PlatformToken",PlatformToken);
		dict.Add("UID",UID);
		dict.Add("PurchaseToken",PurchaseToken);
		dict.Add("PurchaseType",(int)PurchaseType);
		dict.Add("ToUID",ToUID);
		dict.Add("PurchaseInfo",dictInnerPurchaseInfo);
		dict.Add("SportsType",(int)GameType );
		dict.Add("PassiveBuffID",(int)PassiveType );
		
		var s = Json.Serialize(dict);	
		StartCoroutine(RequestValidation(s));
	}


	/// <summary>
	/// Sends the oldest queued purchase using the given credentials in place of any saved ones; an
	/// empty queue returns with no request and no event.
	/// </summary>
	public void RestoreConsumProduct(string platformToken , string uId)
	{
		if(m_listdictPruchaseData.Count <= 0)
			return;

		// The entry leaves the queue before sending. Every key read below must exist in it;
		// entries built by MakeJson carry all of them.
		Dictionary<string, object> dict = m_listdictPruchaseData[0];
		m_listdictPruchaseData.RemoveAt(0);
		
		Dictionary<string, object> dictFinal = new Dictionary<string, object>();	
		Dictionary<string, object> dictInnerPurchaseInfo = new Dictionary<string, object>();	
		
		dictInnerPurchaseInfo.Add("PurchaseData", dict["PurchaseData"]);
		dictInnerPurchaseInfo.Add("AppID","com.valredor.facebook.sports_taiwan");
		dictInnerPurchaseInfo.Add("ProductID",dict["ProductID"]);		
		dictInnerPurchaseInfo.Add("Signature", dict["Signature"]);
		
		dictFinal.Add("PlatformToken",platformToken);
		dictFinal.Add("UID",uId);
		dictFinal.Add("PurchaseToken",dict["PurchaseToken"]);
		dictFinal.Add("PurchaseInfo",dictInnerPurchaseInfo);
		dictFinal.Add("PurchaseType", dict["PurchaseType"]);
		dictFinal.Add("ToUID" , dict["ToUID"]);
		dictFinal.Add("SportsType", dict["SportsType"] );
		dictFinal.Add("PassiveBuffID", dict["PassiveBuffID"] );

		var s = Json.Serialize(dictFinal);	
		StartCoroutine(RequestValidation(s, true));
	}
	
	/// <summary>
	/// On a network failure, bResotre is passed to PurchaseDataSave so that a message taken from
	/// the queue does not also get the current purchase fields appended as a new entry.
	/// </summary>
	IEnumerator RequestValidation(string msg, bool bResotre = false)
	{
		WWWForm form = new WWWForm(); 
		form.AddBinaryData("MSG",DaltaRio.PacketEncryptor.Encrypt(msg,true));

		Hashtable headers = new Hashtable();
		headers.Add("Content-Type","text/application/json");
		WWW www = new WWW(dev_urlInappFinal,DaltaRio.PacketEncryptor.Encrypt(msg,true),headers);
		
		yield return www; 

		bool isWWWSuccess = (www != null && string.IsNullOrEmpty(www.error));
		string responseData = null; 

		if (isWWWSuccess)
		{
			responseData = DaltaRio.PacketEncryptor.Decrypt(www.bytes,true);
		}
		else
		{
			PurchaseDataSave(bResotre);
		}
		// Runs on both branches, so a network failure still raises PurchaseCompleteEvent, with
		// null response text.
		Response_Validation(isWWWSuccess, responseData);
	}
	
	/// <summary>
	/// Starts from failure with error 0 and reads the response only when the request succeeded.
	/// </summary>
	void Response_Validation(bool isWWWSuccess, string responseData)
	{
		bool bResult = false;
		int iError = 0;
		
		if (isWWWSuccess)
		{
			Dictionary<string, object> dict = Json.Deserialize(responseData) as Dictionary<string, object>;			
			// Result is cast, not converted, so the server must send a JSON boolean; ERR may be
			// any number Convert.ToInt32 accepts.
			if ( dict.ContainsKey("Result" ) )
				bResult = (bool)dict["Result"];

			if ( dict.ContainsKey("ERR" ) )
				iError = Convert.ToInt32(dict["ERR"]);
		}
		
		PurchaseComplete(bResult , iError ,responseData);
	}

    /// <summary>
    /// Rounds up to the next multiple of iRound with integer division: IntRound(1234, 10) gives
    /// (1234 + 9) / 10 * 10 = 1240, while 1230 stays 1230.
    /// </summary>
    int IntRound(int iValue, int iRound)
    {
        return (iValue + (iRound - 1)) / iRound * iRound;
    }

    /// <summary>
    /// 12345 falls in the second tier and becomes (12345 + 99) / 100 * 100 = 12400; 9999 sits in
    /// the first tier yet rounds up to 10000.
    /// </summary>
    int IntRoundSports(int ivalue)
    {
        //게이지 단계별로 1/10 , 1/100 리턴
        if (9999 >= ivalue)
            return IntRound(ivalue, (int)(10 / 1f));

        if (99999 >= ivalue)
            return IntRound(ivalue, (int)(100 / 1f));

        if (999999 >= ivalue)
            return IntRound(ivalue, (int)(1000 / 1f));

        //999999 that not round
        return -1;
    }

    /// <summary>
    /// Same event as a failed validation, with no error code and no response text.
    /// </summary>
    public void PurchaseError()
    {
        PurchaseCompleteEvent(false, 0, null);
    }
    public void PurchaseComplete(bool isSuccess, int errorCode, string responseData)
    {
        PurchaseCompleteEvent(isSuccess, errorCode, responseData);
    }


	/// <summary>
	/// Reads the cache file as bytes, turns them into text with Utility.ToString and hands
	/// non-empty text to LoadJson; a missing or empty file leaves the queue unchanged.
	/// </summary>
	public void PurchaseDataLoad()
	{
		string jsonName = GetPruchaseDataFilePath();
		if(File.Exists(jsonName))
		{
			byte[] binaryDataFromJson = File.ReadAllBytes(jsonName);
			string jsonString = Utility.ToString(binaryDataFromJson);
			if(!string.IsNullOrEmpty(jsonString))
			{
				LoadJson(jsonString);
			}
		}
	}

	void LoadJson(string json)
	{		
		// Expects {"PurchaseInfo": [ {...}, ... ]}; every array element must be a JSON object, or
		// the foreach cast throws.
		var root = Json.Deserialize(json) as Dictionary<string, object>; 
		
		object result;
		if(root.ContainsKey("PurchaseInfo") && root.TryGetValue("PurchaseInfo", out result))
		{
			List<object> root2 = (List<object>)result;
			
			foreach(Dictionary<string, object> dict in root2 )
			{
				// Each entry is copied into the queue while the fields are overwritten entry by
				// entry, so after loading they hold the values of the last entry.
				Dictionary<string,object> dictMake = new Dictionary<string, object>(dict) ;
				
				if(dictMake.ContainsKey("PurchaseData"))
					PurchaseData = Convert.ToString(dictMake["PurchaseData"]);
				if(dictMake.ContainsKey("Signature"))
					Signatrue = Convert.ToString(dictMake["Signature"]);
				if(dictMake.ContainsKey("PurchaseToken"))
					PurchaseToken = Convert.ToString(dictMake["PurchaseToken"]);
				if(dictMake.ContainsKey("ProductID"))
					ProductID = Convert.ToString(dictMake["ProductID"]);
				if(dictMake.ContainsKey("signdata"))
					SignData = Convert.ToString(dictMake["signdata"]);
				if(dictMake.ContainsKey("txid"))
					TxID = Convert.ToString(dictMake["txid"]);
				if(dictMake.ContainsKey("PurchaseType"))
					PurchaseType = (CommonDefine.PurchaseType)Convert.ToInt32(dictMake["PurchaseType"]);
				if(dictMake.ContainsKey("ToUID"))
					ToUID = Convert.ToString(dictMake["ToUID"]);
				
				if(dictMake.ContainsKey("SportsType"))
					GameType = (CommonDefine.Game)Convert.ToInt32(dictMake["SportsType"]);
				if(dictMake.ContainsKey("PassiveBuffID"))
					PassiveType = (CommonDefine.PassiveBuffType)Convert.ToInt32(dictMake["PassiveBuffID"]);
				
				
				m_listdictPruchaseData.Add(dictMake);	
			}
		}
	}

	/// <summary>
	/// FileMode.Create truncates an existing file, so the file is rewritten whole from MakeJson,
	/// never appended to.
	/// </summary>
	public void PurchaseDataSave(bool bRestore = false)
	{
		string jsonName = GetPruchaseDataFilePath();
		byte[] binaryDataFromJson = Utility.ToByteArray(MakeJson(bRestore));
		
		FileStream fs = new FileStream(jsonName, FileMode.Create);
		if( null != fs )
		{
			fs.Write(binaryDataFromJson, 0, binaryDataFromJson.Length);
			fs.Close();
		}
	}

	/// <summary>
	/// Serializes the whole queue; unless bRestore is set, it snapshots the current purchase fields
	/// and appends that snapshot to both the output and m_listdictPruchaseData, so a later
	/// RestoreConsumProduct can retry it.
	/// </summary>
	string MakeJson(bool bRestore = false)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();	
		Dictionary<string,object> dictPurchaseInfo = new Dictionary<string, object>() ;
		
		List<Dictionary<string,object>> dictList = new List<Dictionary<string, object>>();
		if(m_listdictPruchaseData.Count > 0)
		{
			foreach(Dictionary<string,object> d in m_listdictPruchaseData)
			{
				dictList.Add(d);		
			}
		}
		
		if(bRestore == false)
		{
			// Key names must stay in step with LoadJson and RestoreConsumProduct, which read the
			// same names, including lowercase signdata and txid.
			dictPurchaseInfo.Add("PurchaseData", PurchaseData);
			dictPurchaseInfo.Add("Signature", Signatrue);
			dictPurchaseInfo.Add("PurchaseToken", PurchaseToken);
			dictPurchaseInfo.Add("ProductID", ProductID);
			dictPurchaseInfo.Add("signdata", SignData);
			dictPurchaseInfo.Add("txid", TxID);
			dictPurchaseInfo.Add("PurchaseType", (int)PurchaseType);
			dictPurchaseInfo.Add("ToUID" , ToUID );
			dictPurchaseInfo.Add("SportsType" , (int)GameType );
			dictPurchaseInfo.Add("PassiveBuffID" , (int)PassiveType );
			
			dictList.Add(dictPurchaseInfo);

			//만들면서 바로 추가
			m_listdictPruchaseData.Add(dictPurchaseInfo);
		}

		dict.Add("PurchaseInfo",dictList);
		
		var s = Json.Serialize(dict);
		
		return s;
	}

	/// <summary>
	/// The file name is fixed, so every save overwrites the same file under
	/// Application.temporaryCachePath.
	/// </summary>
	private string GetPruchaseDataFilePath()
	{
		string fileName = "PurcahseFaileData";
		return Path.Combine(Application.temporaryCachePath, fileName);
	}

	private string GetSendPaymentInfoFilePath()
	{
		string fileName = SendPaymentKey;
		return System.IO.Path.Combine(UnityEngine.Application.temporaryCachePath, fileName);
	}

	public string PlatformToken
	{
		get{ return this.m_platformToken ; }
		set{ this.m_platformToken = value ; }
	}

	public string UID
	{
		get{ return this.m_uId ; }
		set{ this.m_uId = value ; }
	}

	public string PurchaseData
	{
		get{ return this.m_strPurchaseData ; }
		set{ this.m_strPurchaseData = value ; }
	}
	
	public string Signatrue
	{
		get{ return this.m_strSignature ; }
		set{ this.m_strSignature = value ; }
	}

	public string ProductID
	{
		get{ return this.m_strProductID ; }
		set{ this.m_strProductID = value ; }
	}

	public float Price
	{
		get{ return this.m_fPrice ; }
		set{ this.m_fPrice = value ; }
	}

	public string SignData
	{
		get{ return this.m_strSignData ; }
		set{ this.m_strSignData = value ; }
	}

	public string TxID
	{
		get{ return this.m_strTxID ; }
		set{ this.m_strTxID = value ; }
	}


	public CommonDefine.PurchaseType PurchaseType
	{
		get{ return this.m_purchaseType ; }
		set{ this.m_purchaseType = value ; }
	}

	public string ToUID
	{
		get{ return this.m_strToUID ; }
		set{ this.m_strToUID = value ; }
	}

	string PurchaseToken
	{
		get{ return this.m_strPurchaseToken ; }
		set{ this.m_strPurchaseToken = value ; }
	}

	CommonDefine.Game GameType
	{
		get{ return this.m_GameType ; }
		set{ this.m_GameType = value ; }
	}

	CommonDefine.PassiveBuffType PassiveType
	{
		get{ return this.m_PassiveType ; }
		set{ this.m_PassiveType = value ; }
	}

	/// <summary>
	/// 실패 데이터가 존재하는지
	/// 검증에 실패해온 케이스가 이미 토큰도 소비된 상태에서 재시도가 들어오는 경우 InAppPurchase의 ACTION_PURCHASE_CONSUME에서 걸러지도록
	/// true - 실패한데이터는 m_listdictPruchaseData 쪽에 값을 리턴해줌.
	/// </summary>
	public bool isValidationFaileData()
	{
		// A non-empty queue answers true without touching the file. Only when the queue is empty
		// is the cache file deleted, so its entries cannot be loaded into the queue again later.
		if(m_listdictPruchaseData.Count > 0)
		{
			return true;
		}

		string fileName = GetPruchaseDataFilePath();

		// 검증에 실패해온 케이스가 이미 토큰도 소비된 상태에서 재시도가 들어오는 경우 InAppPurchase의 ACTION_PURCHASE_CONSUME에서 걸러지도록
		// 실패데이터는 리스트에 존재하므로 데이터파일은 일단 삭제처리.
		if(File.Exists(fileName))	
		{
			File.Delete(fileName);
		}

		return false;
		
	}

	/// <summary>
	/// Must run before any request, since both URLs start empty. The first argument is the step-one
	/// URL and the second the final validation URL, the reverse of the order in which the fields
	/// are assigned.
	/// </summary>
	public void SetURL(string  strStep , string strFinal)
	{
		this.dev_urlInappFinal = strFinal;
		this.dev_urlInappStep1 = strStep;
	}
}
