// Stand-in for the Facebook Unity SDK (FBResult era): FB, the sign-in, graph, feed and app request calls that the game's FacebookManager makes. Written for this project from the game's calls; not the SDK's code.
// There is no Facebook here: one stand-in user and their friends come from users.json (shipped beside this file, compiled in as the
// embedded resource "Facebook.users.json"). Login signs that user in at once, graph reads are answered from the file, and every call is logged.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { GET, POST, DELETE }
}

public static class FB
{
	const string UsersResource = "Facebook.users.json";

	// The SDK's own object. The session is kept, as the SDK keeps it between starts, in the data folder
	// until Logout, so a start on a new data folder is signed out.
	static GameObject s_host;
	static bool s_isLoggedIn;
	static string s_userId;
	static Dictionary<string, object> s_user;
	static List<object> s_friends;

	public static bool IsInitialized { get { return s_host != null; } }
	public static bool IsLoggedIn { get { return IsInitialized && s_isLoggedIn; } }
	public static string UserId { get { return IsLoggedIn ? s_userId : string.Empty; } }

	public static void Init(Facebook.InitDelegate onInitComplete)
	{
		Debug.Log("FB.Init: Facebook stand-in, users from " + UsersResource);
		s_host = new GameObject("FacebookStandIn");
		UnityEngine.Object.DontDestroyOnLoad(s_host);
		s_userId = File.Exists(SessionFile) ? File.ReadAllText(SessionFile) : string.Empty;
		s_isLoggedIn = s_userId.Length > 0;
		LoadUsers();
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>Signs the stand-in user in (no dialog) and answers through the callback.</summary>
	public static void Login(string scope, Facebook.FacebookDelegate callback)
	{
		Debug.Log("FB.Login(" + scope + "): Facebook stand-in");
		if (!IsInitialized || s_user == null)
		{
			Answer(callback, null, IsInitialized ? "stand-in: no user in " + UsersResource : "stand-in: FB.Init was not called");
			return;
		}
		s_isLoggedIn = true;
		s_userId = Convert.ToString(s_user["id"]);
		File.WriteAllText(SessionFile, s_userId);
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["is_logged_in"] = true;
		result["user_id"] = s_userId;
		result["access_token"] = "stand-in-token-" + s_userId;
		Answer(callback, MiniJSON.Json.Serialize(result), null);
	}

	public static void PublishInstall(Facebook.FacebookDelegate callback)
	{
		Debug.Log("FB.PublishInstall: Facebook stand-in, logged only");
		if (callback != null)
			Answer(callback, "true", null);
	}

	/// <summary>
	/// Graph calls: GET "/me" and "/{id}" answer the user or a friend (id, name, picture.data.url), GET "/me/friends" answers
	/// {"data":[... with "installed"]}. POST "/{id}/notifications" is logged and answered as sent, with an id. Anything else
	/// is logged and answered with an error.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback)
	{
		Debug.Log("FB.API(" + method + " " + query + "): Facebook stand-in");
		if (!IsLoggedIn)
		{
			Answer(callback, null, "stand-in: not logged in");
			return;
		}

		string path = query;
		int question = path.IndexOf('?');
		if (question >= 0)
			path = path.Substring(0, question);
		path = path.Trim('/');

		if (method == Facebook.HttpMethod.GET)
		{
			if (path == "me")
			{
				Answer(callback, MiniJSON.Json.Serialize(Person(s_user)), null);
				return;
			}
			if (path == "me/friends")
			{
				List<object> data = new List<object>();
				foreach (object friend in s_friends)
					data.Add(Person((Dictionary<string, object>)friend));
				Dictionary<string, object> result = new Dictionary<string, object>();
				result["data"] = data;
				Answer(callback, MiniJSON.Json.Serialize(result), null);
				return;
			}
			Dictionary<string, object> dict = Friend(path);
			if (dict != null)
			{
				Answer(callback, MiniJSON.Json.Serialize(Person(dict)), null);
				return;
			}
		}
		if (method == Facebook.HttpMethod.POST && path.EndsWith("/notifications"))
		{
			Debug.Log("FB: notification to " + path.Substring(0, path.IndexOf('/')) + " sent (" + Uri.UnescapeDataString(query.Substring(question + 1)) + "): Facebook stand-in, logged only");
			s_postCount++;
			Dictionary<string, object> sent = new Dictionary<string, object>();
			sent["id"] = s_userId + "_" + s_postCount;
			Answer(callback, MiniJSON.Json.Serialize(sent), null);
			return;
		}
		Answer(callback, null, "stand-in: no answer for " + method + " " + query);
	}

	/// <summary>Signs the stand-in user out.</summary>
	public static void Logout()
	{
		Debug.Log("FB.Logout: Facebook stand-in");
		s_isLoggedIn = false;
		s_userId = string.Empty;
		File.Delete(SessionFile);
	}

	static string SessionFile { get { return Path.Combine(Application.dataPath, "FacebookSession"); } }

	/// <summary>
	/// A feed story: logged (who it is to, its name, caption, description and picture) and answered with a post id.
	/// Signed out, it is answered with an error.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, Facebook.FacebookDelegate callback = null)
	{
		Debug.Log("FB.Feed(to " + toId + ", name \"" + linkName + "\", caption \"" + linkCaption + "\", description \"" + linkDescription + "\", picture " + picture + "): Facebook stand-in, logged only");
		if (!IsLoggedIn)
		{
			Answer(callback, null, "stand-in: not logged in");
			return;
		}
		s_postCount++;
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["post_id"] = s_userId + "_" + s_postCount;
		Answer(callback, MiniJSON.Json.Serialize(result), null);
	}

	static int s_postCount;

	/// <summary>
	/// An app request (the game's invite): logged (who it is to, its title and message) and answered with a request id and
	/// the friends it went to. Signed out, or with no recipient or one who is not a friend, it is answered with an error.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, string title = "", Facebook.FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest(to " + string.Join(",", to ?? new string[0]) + ", title \"" + title + "\", message \"" + message + "\"): Facebook stand-in, logged only");
		if (!IsLoggedIn)
		{
			Answer(callback, null, "stand-in: not logged in");
			return;
		}
		if (to == null || to.Length == 0 || Array.Exists(to, id => Friend(id) == null))
		{
			Answer(callback, null, "stand-in: the request names no friend of the user");
			return;
		}
		s_requestCount++;
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["request"] = s_requestCount.ToString();
		result["to"] = new List<object>(to);
		Answer(callback, MiniJSON.Json.Serialize(result), null);
	}

	static int s_requestCount;

	/// <summary>The friend in users.json with this id (installed or not), else null.</summary>
	static Dictionary<string, object> Friend(string id)
	{
		foreach (object friend in s_friends)
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)friend;
			if (Convert.ToString(dict["id"]) == id)
				return dict;
		}
		return null;
	}

	static Dictionary<string, object> Person(Dictionary<string, object> source)
	{
		string id = Convert.ToString(source["id"]);
		Dictionary<string, object> person = new Dictionary<string, object>(source);
		Dictionary<string, object> data = new Dictionary<string, object>();
		// http, so that the stand-in game server (the HTTP proxy here) can serve the picture.
		data["url"] = "http://graph.facebook.com/" + id + "/picture";
		data["is_silhouette"] = false;
		Dictionary<string, object> picture = new Dictionary<string, object>();
		picture["data"] = data;
		person["picture"] = picture;
		return person;
	}

	static void Answer(Facebook.FacebookDelegate callback, string text, string error)
	{
		if (error != null)
			Debug.Log("FB: " + error);
		if (callback != null)
			callback(new FBResult(text, error));
	}

	static void LoadUsers()
	{
		s_user = null;
		s_friends = new List<object>();
		using (Stream stream = typeof(FB).Assembly.GetManifestResourceStream(UsersResource))
		{
			if (stream == null)
			{
				Debug.LogError("FB: the stand-in user file " + UsersResource + " is not in the assembly");
				return;
			}
			using (StreamReader reader = new StreamReader(stream))
			{
				Dictionary<string, object> root = MiniJSON.Json.Deserialize(reader.ReadToEnd()) as Dictionary<string, object>;
				s_user = root["user"] as Dictionary<string, object>;
				s_friends = root["friends"] as List<object>;
			}
		}
	}
}
