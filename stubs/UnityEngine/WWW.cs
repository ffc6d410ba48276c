// Stand-in for the Unity engine: WWW (real HTTP through one shared HttpClient) and WWWForm. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly List<Task> pending = new List<Task>();
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) { Start(url, null, null); }
		public WWW(string url, byte[] postData, Hashtable headers) { Start(url, postData, headers); }

		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Jumps from 0 to 1 on completion; Unity's progress rises as data arrives.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string error { get { return m_done ? m_error : null; } }
		// The downloaded image as a placeholder texture, sized from a PNG header (no pixels); a new one each time, as in Unity.
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				int w = 0, h = 0;
				if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
				{
					w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
					h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				}
				return new Texture2D(w, h, TextureFormat.RGB24, false);
			}
		}
		public string text
		{
			get
			{
				if (!m_done) return "";
				string s = Encoding.UTF8.GetString(m_bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		void Start(string url, byte[] body, Hashtable headers)
		{
			HttpClient http = EngineHost.Http;
			Task task = Task.Run(async () =>
			{
				try
				{
					if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					{
						m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
						return;
					}
					using HttpRequestMessage req = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (body != null) req.Content = new ByteArrayContent(body);
					if (headers != null)
						foreach (DictionaryEntry h in headers)
						{
							string k = h.Key.ToString(), v = h.Value == null ? "" : h.Value.ToString();
							if (req.Content != null && k.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
							{
								req.Content.Headers.Remove(k);
								req.Content.Headers.TryAddWithoutValidation(k, v);
							}
							else req.Headers.TryAddWithoutValidation(k, v);
						}
					using HttpResponseMessage resp = await http.SendAsync(req).ConfigureAwait(false);
					m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) m_error = ((int)resp.StatusCode).ToString(CultureInfo.InvariantCulture) + " " + resp.ReasonPhrase;
				}
				catch (Exception ex)
				{
					m_bytes = new byte[0];
					m_error = ex.InnerException != null && ex is HttpRequestException ? ex.Message + " (" + ex.InnerException.Message + ")" : ex.Message;
				}
				finally { m_done = true; }
			});
			lock (pending) pending.Add(task);
		}

		internal static bool AnyPending
		{
			get { lock (pending) { pending.RemoveAll(t => t.IsCompleted); return pending.Count > 0; } }
		}

		// Waits up to ms milliseconds for any request in flight to finish.
		internal static void WaitAny(int ms)
		{
			Task[] tasks;
			lock (pending) { pending.RemoveAll(t => t.IsCompleted); tasks = pending.ToArray(); }
			if (tasks.Length > 0) Task.WaitAny(tasks, ms);
		}

		internal static void Forget() { lock (pending) pending.Clear(); }
	}

	// The game fills a form and posts the bytes itself, so the form only keeps its fields.
	public sealed class WWWForm
	{
		readonly List<(string name, byte[] data)> fields = new List<(string, byte[])>();

		public WWWForm() { }

		public void AddBinaryData(string fieldName, byte[] contents) { fields.Add((fieldName, contents ?? new byte[0])); }
	}
}
