// Stand-in for the game's server: the server object (start, stop, routing by the path's last segment), the packet cipher on each API call, the plain static files (band-posting JSON, PNG images, notice page, resource patch zip) and Main. Plain stand-in: an in-memory account per UID; not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using DaltaRio;
using ICSharpCode.SharpZipLib.Zip;

namespace GameServer
{
	public class StandInServer
	{
		HttpHost m_host;
		public int Port;
		public ServerState State = new ServerState();

		/// <summary>Starts on 127.0.0.1; port 0 takes a free port (see Port).</summary>
		public static StandInServer Start(int port = 0)
		{
			StandInServer server = new StandInServer();
			server.m_host = new HttpHost(port, server.Handle);
			server.Port = server.m_host.Port;
			return server;
		}

		public void Stop() { m_host.Stop(); }

		HttpResponse Handle(HttpRequest req)
		{
			string path = req.Path ?? string.Empty;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			string ext = System.IO.Path.GetExtension(last).ToLowerInvariant();
			string name = System.IO.Path.GetFileNameWithoutExtension(last);
			if (ext == ".aspx" || (ext.Length == 0 && Endpoints.Has(name))) return Api(name, req);
			switch (ext)
			{
				case ".json": return HttpResponse.Bytes(Encoding.UTF8.GetBytes(BandPostingJson()), "application/json");
				case ".png": return HttpResponse.Bytes(Png1x1, "image/png");
				case ".zip": return HttpResponse.Bytes(PatchZip(), "application/zip");
				case ".htm":
				case ".html": return HttpResponse.Text(200, "<html><body><p>Stand-in page: " + WebUtility.HtmlEncode(last) + "</p></body></html>", "text/html; charset=utf-8");
			}
			if (last == "picture") return HttpResponse.Bytes(Png1x1, "image/png");	// profile pictures
			return HttpResponse.Text(404, "not found: " + path);
		}

		/// <summary>Decrypts the request body, runs the endpoint under the state's lock, answers its JSON through the same cipher.</summary>
		HttpResponse Api(string name, HttpRequest req)
		{
			string json = DecodeBody(req);
			Dictionary<string, object> reply;
			lock (State) reply = Endpoints.Call(State, name, json);
			string text = JsonSerializer.Serialize(reply);
			return HttpResponse.Bytes(PacketEncryptor.Encrypt(text, true), "application/octet-stream");
		}

		/// <summary>
		/// CSApi posts the cipher bytes of the MiniJSON text as the whole body. Also taken, in case the engine's WWW wraps
		/// them: one field of a url-encoded or multipart form, or plain JSON. Null when nothing decodes to a JSON object.
		/// </summary>
		static string DecodeBody(HttpRequest req)
		{
			List<byte[]> candidates = new List<byte[]> { req.Body };
			string type = req.Header("Content-Type") ?? string.Empty;
			if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase)) candidates.AddRange(MultipartParts(req.Body, type));
			else if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
			{
				foreach (string pair in Encoding.ASCII.GetString(req.Body).Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq >= 0) candidates.Add(WebUtility.UrlDecodeToBytes(Encoding.ASCII.GetBytes(pair.Substring(eq + 1)), 0, pair.Length - eq - 1));
				}
			}
			foreach (byte[] body in candidates)
			{
				string text = null;
				if (body.Length > 0 && body.Length % 16 == 0)
				{
					try { text = PacketEncryptor.Decrypt(body, true); }
					catch (CryptographicException) { text = null; }
				}
				if (!IsJsonObject(text)) text = Encoding.UTF8.GetString(body);
				if (IsJsonObject(text)) return text;
			}
			return null;
		}

		static bool IsJsonObject(string text) { return text != null && text.TrimStart().StartsWith("{", StringComparison.Ordinal); }

		static List<byte[]> MultipartParts(byte[] body, string contentType)
		{
			List<byte[]> parts = new List<byte[]>();
			int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (b < 0) return parts;
			string boundary = contentType.Substring(b + 9).Split(';')[0].Trim().Trim('"');
			byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
			int pos = IndexOf(body, delimiter, 0);
			while (pos >= 0)
			{
				int start = pos + delimiter.Length;
				int next = IndexOf(body, delimiter, start);
				if (next < 0) break;
				int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				if (headEnd >= 0 && headEnd < next)
				{
					int dataStart = headEnd + 4, dataEnd = next - 2;	// the CRLF before the next delimiter
					if (dataEnd >= dataStart) { byte[] part = new byte[dataEnd - dataStart]; Array.Copy(body, dataStart, part, 0, part.Length); parts.Add(part); }
				}
				pos = next;
			}
			return parts;
		}

		static int IndexOf(byte[] hay, byte[] needle, int from)
		{
			for (int i = from; i <= hay.Length - needle.Length; i++)
			{
				int j = 0;
				while (j < needle.Length && hay[i + j] == needle[j]) j++;
				if (j == needle.Length) return i;
			}
			return -1;
		}

		/// <summary>What Title's band-posting callback parses: BandPostingURL → the store type's name (Android) → url type name → URL.</summary>
		string BandPostingJson()
		{
			Dictionary<string, object> urls = new Dictionary<string, object>();
			if (State.BandPostingEventUrl != null) urls["Event"] = State.BandPostingEventUrl;
			return JsonSerializer.Serialize(new Dictionary<string, object> { ["BandPostingURL"] = new Dictionary<string, object> { ["Android"] = urls } });
		}

		// A 1x1 transparent PNG.
		public static readonly byte[] Png1x1 = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		/// <summary>
		/// The names in the resource patch. ResourceManager unzips it into the data folder, where the game loads:
		/// Experience.xts (XOR-ciphered XML, read at first use: here one trial row a sport, see RosterTable.Experience), the shop's PackageItem.xts, the character,
		/// equipment and shop tables (CharacterInfo.xts, EquipmentInfo.xts, CashShopInfo.xts: see DataTables), the BGM and
		/// hot-deal bundles, each starter character's and equipment's bundle (asset id = item id), and the default
		/// equipment bundles that Tennis, Boxing, Clay shooting, Short track load by sport name.
		/// </summary>
		public static List<KeyValuePair<string, byte[]>> PatchFiles()
		{
			List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
			files.Add(new KeyValuePair<string, byte[]>("Experience.xts", Xts(RosterTable.Experience())));
			files.Add(new KeyValuePair<string, byte[]>("CharacterInfo.xts", Xts(DataTables.CharacterInfo())));
			files.Add(new KeyValuePair<string, byte[]>("EquipmentInfo.xts", Xts(DataTables.EquipmentInfo())));
			files.Add(new KeyValuePair<string, byte[]>("CashShopInfo.xts", Xts(DataTables.CashShopInfo())));
			List<string> bundles = new List<string> { "sound_bgm.ab", "hotdeal_package.ab", "equipTennis.ab", "equipBoxing.ab", "equipClayShooting.ab", "equipShortTrack.ab" };
			for (int s = ServerState.FirstSport; s <= ServerState.LastSport; s++)
			{
				bundles.Add("character" + ServerState.StarterCharId(s) + ".ab");
				bundles.Add("equip" + ServerState.StarterEquipId(s) + ".ab");
			}
			bundles.AddRange(RosterTable.BundleNames());
			bundles.Add("equipGolf.ab");	// Golf's default equipment
			foreach (string b in bundles) files.Add(new KeyValuePair<string, byte[]>(b, Encoding.UTF8.GetBytes(BundleContents(b))));
			return Endpoints.WithShopFiles(files);
		}

		/// <summary>What a placeholder bundle lists ("name=Type" lines, "*" for any other name): music clips, hot-deal
		/// textures, a character's full and head textures, an equipment's image texture and its in-game objects.</summary>
		static string BundleContents(string bundle)
		{
			if (bundle == "sound_bgm.ab") return "*=AudioClip\n";
			if (bundle == "hotdeal_package.ab") return "*=Texture2D\n";
			if (bundle.StartsWith("character")) return "full=Texture2D\nhead=Texture2D\n";
			// A Tennis racket bundle (sport 6: the default one and the starter racket's) holds the racket, which plays its swing, and its hit particle.
			if (bundle == "equipTennis.ab" || bundle == "equip" + ServerState.StarterEquipId((int)CommonDefine.Game.Tennis) + ".ab") return "image=Texture2D\nequip=GameObject:Animation\ntennis_particle=GameObject:ParticleSystem\n*=GameObject\n";
			// A golf club (Golf's default one, the starter golf equipment's) carries its GolfHammerEquipment.
			if (bundle == "equipGolf.ab" || bundle == "equip" + ServerState.StarterEquipId((int)CommonDefine.Game.Golf) + ".ab") return "image=Texture2D\nequip=GameObject:GolfHammerEquipment\n*=GameObject\n";
			// The default and starter equipment of Boxing (15: the gloves, with their punch trail and hit effect), Clay
			// shooting (3: the gun) and Short track (18: the player's skater model).
			if (bundle == "equipBoxing.ab" || bundle == "equip" + ServerState.StarterEquipId((int)CommonDefine.Game.Boxing) + ".ab")
				return "image=Texture2D\nequip=GameObject:BoxingPunch,Animation/effect_tail:Animation/Punch effect:ParticleSystem\n";
			if (bundle == "equipClayShooting.ab" || bundle == "equip" + ServerState.StarterEquipId((int)CommonDefine.Game.ClayShooting) + ".ab")
				return "image=Texture2D\nequip=GameObject:ClayGun,Animation\n";
			if (bundle == "equipShortTrack.ab" || bundle == "equip" + ServerState.StarterEquipId((int)CommonDefine.Game.ShortTrack) + ".ab")
				return "image=Texture2D\nequip=GameObject:Animation\n";
			return "image=Texture2D\n*=GameObject\n";
		}

		/// <summary>The .xts data files are ciphered by the client's own DaltaRio.XtsDecrypt (its XOR undoes itself).</summary>
		internal static byte[] Xts(string xml)
		{
			return XtsDecrypt.Decrypt(Encoding.UTF8.GetBytes(xml));
		}

		static byte[] s_patchZip;
		static readonly object s_patchLock = new object();

		/// <summary>The patch zip, built in memory once (the same files for every resource version).</summary>
		public static byte[] PatchZip()
		{
			lock (s_patchLock)
			{
				if (s_patchZip != null) return s_patchZip;
				MemoryStream ms = new MemoryStream();
				using (ZipOutputStream z = new ZipOutputStream(ms))
				{
					z.IsStreamOwner = false;
					foreach (KeyValuePair<string, byte[]> f in PatchFiles())
					{
						z.PutNextEntry(new ZipEntry(f.Key) { DateTime = new DateTime(2014, 1, 1), Size = f.Value.Length });
						z.Write(f.Value, 0, f.Value.Length);
						z.CloseEntry();
					}
					z.Finish();
				}
				return s_patchZip = ms.ToArray();
			}
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 18080, minClientVersion = 0, resourceVersion = 1, cash = ServerState.StartCash;
			bool maintenance = false, halloween = false;
			int[] superItems = { (int)CommonDefine.SuperItemType.Normal_CoinBonus, (int)CommonDefine.SuperItemType.Upgrade_LastTimeUp };
			List<KeyValuePair<string, string>> challengeOptions = new List<KeyValuePair<string, string>>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port) && port >= 0 && port <= 65535) { i++; continue; }
				if (args[i] == "--min-client-version" && i + 1 < args.Length && int.TryParse(args[i + 1], out minClientVersion)) { i++; continue; }
				if (args[i] == "--resource-version" && i + 1 < args.Length && int.TryParse(args[i + 1], out resourceVersion)) { i++; continue; }
				if (args[i] == "--maintenance") { maintenance = true; continue; }
				if (args[i] == "--cash" && i + 1 < args.Length && int.TryParse(args[i + 1], out cash)) { i++; continue; }
				if (args[i] == "--halloween") { halloween = true; continue; }
				if (args[i] == "--super-items" && i + 1 < args.Length && args[i + 1].Split(',') is string[] items && items.Length == 2 && int.TryParse(items[0], out superItems[0]) && int.TryParse(items[1], out superItems[1])) { i++; continue; }
				if (Endpoints.ChallengeOptions.Contains(args[i]) && i + 1 < args.Length) { challengeOptions.Add(new KeyValuePair<string, string>(args[i], args[++i])); continue; }
				Console.Error.WriteLine("usage: GameServer [--port N] [--min-client-version N] [--resource-version N] [--maintenance] [--cash N] [--halloween] [--refuse-challenges UID] [--challenge-from UID:SPORT:SCORE] [--last-week SCORE] [--super-items A,B]   (default 18080, 0, 1, off, 20, off, super items 1,6)");
				return 2;
			}
			StandInServer server = StandInServer.Start(port);
			server.State.MinClientVersion = minClientVersion;
			server.State.ResourceVersion = resourceVersion;
			server.State.Maintenance = maintenance;
			server.State.NewAccountCash = cash;
			server.State.Halloween = halloween;
			server.State.SuperItems = superItems;
			foreach (KeyValuePair<string, string> option in challengeOptions)
				if (!Endpoints.ApplyChallengeOption(server.State, option.Key, option.Value)) { Console.Error.WriteLine("bad value: " + option.Key + " " + option.Value); return 2; }
			Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
			Console.Out.Flush();
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
