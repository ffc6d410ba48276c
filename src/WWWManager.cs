using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads URLs through WWW for the whole game. Loads wait in a queue, at most MAX_LOAD_COUNT run at
/// once, each as a coroutine that hands its WWWObject to the callback when the WWW is done.
/// </summary>
public class WWWManager : MonoBehaviour
{
	public delegate void LoadCompleteCallback(WWWObject wwwObject);

	public class WWWObject
	{
		internal string url;
		internal byte[] postData;
		internal LoadCompleteCallback callback;
		internal WWW m_www;
		private Texture m_texture;

		internal WWWObject(string url, byte[] postData, LoadCompleteCallback callback)
		{
			this.url = url;
			this.postData = postData;
			this.callback = callback;
		}

		public WWW www
		{
			get { return m_www; }
		}

		/// <summary>
		/// The downloaded image, made once on first use.
		/// </summary>
		public Texture Texture
		{
			get
			{
				if (m_texture == null && m_www != null && m_www.isDone)
				{
					m_texture = m_www.texture;
				}
				return m_texture;
			}
		}
	}

	#region Member Variables
	private const int MAX_LOAD_COUNT = 4;

	private Queue<WWWObject> m_qWaitObjects = new Queue<WWWObject>();
	private List<WWWObject> m_listLoadObjects = new List<WWWObject>();
	private WWWRequest m_wwwRequest = new WWWRequest();

	private static WWWManager m_instance = null;
	#endregion

	public static WWWManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(WWWManager)) as WWWManager;
				if (m_instance == null)
				{
					GameObject go = new GameObject("_WWWManager");
					DontDestroyOnLoad(go);
					m_instance = go.AddComponent<WWWManager>();
				}
			}
			return m_instance;
		}
	}

	#region Public
	public WWWRequest WWWRequest
	{
		get { return m_wwwRequest; }
	}

	public void LoadWWWAsync(string url, LoadCompleteCallback callback)
	{
		LoadWWWAsync(url, false, callback);
	}

	/// <summary>
	/// With isPost the data gathered in WWWRequest is posted with this load; otherwise a GET.
	/// </summary>
	public void LoadWWWAsync(string url, bool isPost, LoadCompleteCallback callback)
	{
		byte[] postData = isPost ? m_wwwRequest.TakePostData() : null;

		m_qWaitObjects.Enqueue(new WWWObject(url, postData, callback));
		NextLoad();
	}

	/// <summary>
	/// Drops the waiting loads and the post data; loads already running finish without a callback.
	/// </summary>
	public void StopAllLoadWWW()
	{
		m_qWaitObjects.Clear();
		m_listLoadObjects.Clear();
		m_wwwRequest.TakePostData();
	}

	public static bool IsProtocolPath(string path)
	{
		return !string.IsNullOrEmpty(path) && path.Contains("://");
	}

	public static bool IsSuccessWWWObject(WWWObject wwwObject)
	{
		return wwwObject != null && wwwObject.www != null && wwwObject.www.isDone && string.IsNullOrEmpty(wwwObject.www.error);
	}
	#endregion

	#region Load
	private void NextLoad()
	{
		while (m_listLoadObjects.Count < MAX_LOAD_COUNT && m_qWaitObjects.Count > 0)
		{
			WWWObject wwwObject = m_qWaitObjects.Dequeue();
			m_listLoadObjects.Add(wwwObject);
			StartCoroutine(LoadWWW(wwwObject));
		}
	}

	private IEnumerator LoadWWW(WWWObject wwwObject)
	{
		if (wwwObject.postData != null)
		{
			Hashtable headers = new Hashtable();
			headers.Add("Content-Type", "application/octet-stream");
			wwwObject.m_www = new WWW(wwwObject.url, wwwObject.postData, headers);
		}
		else
		{
			wwwObject.m_www = new WWW(wwwObject.url);
		}

		yield return wwwObject.m_www;

		// Not in the list any more: StopAllLoadWWW dropped it.
		if (!m_listLoadObjects.Remove(wwwObject))
		{
			yield break;
		}

		// The next loads start before the callback, which may queue loads of its own.
		NextLoad();

		if (wwwObject.callback != null)
		{
			wwwObject.callback(wwwObject);
		}
	}
	#endregion
}
