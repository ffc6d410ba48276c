using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

/// <summary>
/// The game's wrapper over the Facebook SDK (FB): init, login, the user's profile, the installed
/// friends, and the profile pictures of the users the game shows.
/// </summary>
public class FacebookManager
{
	////////////////////////////////////////////////////////////////////////////////////////

	const string LoginScope = "public_profile,user_friends";

	////////////////////////////////////////////////////////////////////////////////////////

	// 프로필 사진 (uid -> 정보)
	private Dictionary<string, CommonDefine.ProfileInformation> m_dictProfileInformation = new Dictionary<string, CommonDefine.ProfileInformation>();
	// 사진을 받는 중인 uid
	private HashSet<string> m_loadingProfile = new HashSet<string>();

	////////////////////////////////////////////////////////////////////////////////////////

	private static FacebookManager m_instance = null;

	public static FacebookManager Instance
	{
		get {
			if (m_instance == null) {
				m_instance = new FacebookManager();
			}
			return m_instance;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public bool IsLogin
	{
		get { return FB.IsLoggedIn; }
	}

	public string UserId
	{
		get { return FB.UserId; }
	}

	/// <summary>
	/// Clears what the last session gathered (the profile pictures). The Facebook login itself is kept.
	/// </summary>
	public void ClearAll()
	{
		m_dictProfileInformation.Clear();
		m_loadingProfile.Clear();
	}

	/// <summary>
	/// Starts the SDK. Returns false when it is already running, and then callback is not called.
	/// </summary>
	public bool Init(InitDelegate callback)
	{
		if (FB.IsInitialized)
		{
			return false;
		}

		FB.Init(callback);
		return true;
	}

	public void Login(FacebookDelegate callback)
	{
		FB.Login(LoginScope, callback);
	}

	public void PublishInstall(FacebookDelegate callback)
	{
		FB.PublishInstall(callback);
	}

	/// <summary>
	/// Asks for the user's id, name and picture; read the answer with GetID, GetName and GetPictureURL.
	/// </summary>
	public void GetProfile(FacebookDelegate callback)
	{
		FB.API("/me?fields=id,name,picture", HttpMethod.GET, callback);
	}

	public string GetID(ref Dictionary<string, object> dict)
	{
		return GetString(dict, FacebookCommon.FacebookMsgKey.Id);
	}

	public string GetName(ref Dictionary<string, object> dict)
	{
		return GetString(dict, FacebookCommon.FacebookMsgKey.Name);
	}

	/// <summary>
	/// picture.data.url of a profile answer; empty when the answer has none.
	/// </summary>
	public string GetPictureURL(ref Dictionary<string, object> dict)
	{
		if (dict == null || !dict.ContainsKey(FacebookCommon.FacebookMsgKey.Picture))
		{
			return string.Empty;
		}

		Dictionary<string, object> picture = dict[FacebookCommon.FacebookMsgKey.Picture] as Dictionary<string, object>;
		if (picture == null || !picture.ContainsKey(FacebookCommon.FacebookMsgKey.Data))
		{
			return string.Empty;
		}

		Dictionary<string, object> data = picture[FacebookCommon.FacebookMsgKey.Data] as Dictionary<string, object>;
		return GetString(data, FacebookCommon.FacebookMsgKey.ProfileImageUrl);
	}

	/// <summary>
	/// Asks for the user's friends; read the answer with GetInstalledFriendList or GetInviteFriendList.
	/// </summary>
	public void GetInstalledFriends(FacebookDelegate callback)
	{
		FB.API("/me/friends?fields=id,name,installed,picture", HttpMethod.GET, callback);
	}

	/// <summary>
	/// Adds to dictFriend, by uid, each friend in a friends answer who has the game installed. Facebook
	/// friends may receive stamina and challenges; the game server's flags narrow that later.
	/// </summary>
	public void GetInstalledFriendList(string text, ref Dictionary<string, FriendInfo> dictFriend)
	{
		GetFriendList(text, true, dictFriend);
	}

	/// <summary>
	/// Adds to dictFriend, by uid, each friend in a friends answer who doesn't play yet: the friends the
	/// invite popup lists.
	/// </summary>
	public void GetInviteFriendList(string text, ref Dictionary<string, FriendInfo> dictFriend)
	{
		GetFriendList(text, false, dictFriend);
	}

	void GetFriendList(string text, bool installed, Dictionary<string, FriendInfo> dictFriend)
	{
		Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
		if (dict == null || !dict.ContainsKey(FacebookCommon.FacebookMsgKey.Data))
		{
			return;
		}

		List<object> listFriend = dict[FacebookCommon.FacebookMsgKey.Data] as List<object>;
		if (listFriend == null)
		{
			return;
		}

		foreach (object friendObject in listFriend)
		{
			Dictionary<string, object> dictFriendInfo = friendObject as Dictionary<string, object>;
			if (dictFriendInfo == null)
			{
				continue;
			}

			// Only the friends who have the game installed, or only those who haven't, as asked
			bool isInstalled = dictFriendInfo.ContainsKey(FacebookCommon.FacebookMsgKey.Installed)
				&& Convert.ToBoolean(dictFriendInfo[FacebookCommon.FacebookMsgKey.Installed]);
			if (isInstalled != installed)
			{
				continue;
			}

			string uid = GetID(ref dictFriendInfo);
			if (string.IsNullOrEmpty(uid))
			{
				continue;
			}

			string name = GetName(ref dictFriendInfo);
			string profileURL = GetPictureURL(ref dictFriendInfo);

			dictFriend[uid] = new FriendInfo(uid, name, profileURL, installed, installed);
		}
	}

	/// <summary>
	/// Remembers a user whose picture the game shows. A uid already known keeps its entry and picture.
	/// </summary>
	public void AddProfileURL(CommonDefine.ProfileInformation profileInformation)
	{
		if (profileInformation == null || string.IsNullOrEmpty(profileInformation.UserID))
		{
			return;
		}

		if (m_dictProfileInformation.ContainsKey(profileInformation.UserID))
		{
			return;
		}

		m_dictProfileInformation.Add(profileInformation.UserID, profileInformation);
	}

	/// <summary>
	/// Downloads the picture of every remembered user who has none yet and is not already loading.
	/// </summary>
	public void LoadProfile()
	{
		foreach (CommonDefine.ProfileInformation info in m_dictProfileInformation.Values)
		{
			if (info.Photo != null || m_loadingProfile.Contains(info.UserID) || string.IsNullOrEmpty(info.ProfileURL))
			{
				continue;
			}

			CommonDefine.ProfileInformation target = info;
			m_loadingProfile.Add(target.UserID);
			WWWManager.Instance.LoadWWWAsync(target.ProfileURL, delegate(WWWManager.WWWObject wwwObject)
			{
				m_loadingProfile.Remove(target.UserID);
				if (WWWManager.IsSuccessWWWObject(wwwObject))
				{
					target.SetPhoto(wwwObject.Texture as Texture2D);
				}
			});
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	static string GetString(Dictionary<string, object> dict, string key)
	{
		if (dict == null || !dict.ContainsKey(key))
		{
			return string.Empty;
		}

		return Convert.ToString(dict[key]);
	}

	/// <summary>
	/// The downloaded picture of a remembered user; null until LoadProfile has fetched it.
	/// </summary>
	public Texture GetProfileTexture(string uid)
	{
		CommonDefine.ProfileInformation info = null;
		if (uid != null && m_dictProfileInformation.TryGetValue(uid, out info))
		{
			return info.Photo;
		}
		return null;
	}

	bool m_isGoogleLogin = false;

	/// <summary>
	/// The Google account that store purchases ask for: signed in when Google Play billing set up
	/// (InAppListener hears it).
	/// </summary>
	public bool IsGoogleLogin
	{
		get { return m_isGoogleLogin; }
		set { m_isGoogleLogin = value; }
	}


	/// <summary>
	/// Posts a feed story to toId's wall.
	/// </summary>
	public void Feed(string toId, string linkName, string linkCaption, string linkDescription, string picture, FacebookDelegate callback = null)
	{
		FB.Feed(toId: toId, linkName: linkName, linkCaption: linkCaption, linkDescription: linkDescription, picture: picture, callback: callback);
	}

	/// <summary>
	/// Invites a friend who doesn't play yet with an app request.
	/// </summary>
	public void Invite(string uid, FacebookDelegate callback)
	{
		FB.AppRequest(Localization.instance.Get("Facebook_Invite_Message"), new string[] { uid }, title: Localization.instance.Get("GameTitle"), callback: callback);
	}

	public void Logout()
	{
		FB.Logout();
		ClearAll();
	}

	/// <summary>
	/// Brags to a friend about the total rank: rankUp places gained, myRank now, over the friend at targetRank.
	/// </summary>
	public void PostAllRank(string toId, string rankUp, string myRank, string targetRank, FacebookDelegate callback)
	{
		Feed(toId,
			Localization.instance.Get("FaceBook_AllRank_Name", rankUp),
			Localization.instance.Get("GameTitle"),
			Localization.instance.Get("FaceBook_AllRank_Description", myRank, targetRank),
			"http://valredor.com/SportsTW/AllRankIcon.png",
			callback);
	}

	/// <summary>
	/// Brags to a friend about the rank in one sport (gameName is the CommonDefine.Game name).
	/// </summary>
	public void PostSportsRank(string toId, string gameName, string rankUp, string myRank, string targetRank, FacebookDelegate callback)
	{
		Feed(toId,
			Localization.instance.Get("FaceBook_SportsRank_Name", Localization.instance.Get(gameName), rankUp),
			Localization.instance.Get("GameTitle"),
			Localization.instance.Get("FaceBook_SportsRank_Description", myRank, targetRank),
			"http://valredor.com/SportsTW/SportsRankIcon.png",
			callback);
	}

	/// <summary>
	/// True when a post or request answer says it went through: it names the post or request and was
	/// not cancelled.
	/// </summary>
	public bool IsOk(string text)
	{
		Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(text ?? string.Empty) as Dictionary<string, object>;
		if (dict == null || dict.ContainsKey(FacebookCommon.FacebookMsgKey.Cancelled))
		{
			return false;
		}

		return dict.ContainsKey(FacebookCommon.FacebookMsgKey.PostId)
			|| dict.ContainsKey(FacebookCommon.FacebookMsgKey.Id)
			|| dict.ContainsKey(FacebookCommon.FacebookMsgKey.Request);
	}

	/// <summary>
	/// Tells the challenged friend about the challenge with a notification.
	/// </summary>
	public void PostChallenge(string uid, FacebookDelegate callback)
	{
		FB.API("/" + uid + "/notifications?template=" + Uri.EscapeDataString(Localization.instance.Get("Facebook_Challenge_Message")), HttpMethod.POST, callback);
	}

	/// <summary>
	/// Tells the friend that the player won their challenge, with a notification.
	/// </summary>
	public void PostChallengeWin(string uid, FacebookDelegate callback)
	{
		FB.API("/" + uid + "/notifications?template=" + Uri.EscapeDataString(Localization.instance.Get("Facebook_ChallengeWin_Message")), HttpMethod.POST, callback);
	}
}
