// Stand-in for the game's server: the CSApi endpoints — each checks its parameters, changes the account as its name says and answers the keys (PacketKey) that the client's callback reads. Plain stand-in: an in-memory account per UID; not the real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using DaltaRio;
using K = DaltaRio.PacketKey;

namespace GameServer
{
	/// <summary>The parameters of one call: the JSON object that CSApi serialized with MiniJSON.</summary>
	public class Params
	{
		readonly Dictionary<string, JsonElement> m = new Dictionary<string, JsonElement>();

		public static Params Parse(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					if (doc.RootElement.ValueKind != JsonValueKind.Object) return null;
					Params p = new Params();
					foreach (JsonProperty prop in doc.RootElement.EnumerateObject()) p.m[prop.Name] = prop.Value.Clone();
					return p;
				}
			}
			catch (JsonException) { return null; }
		}

		public bool Has(string key) { return m.ContainsKey(key) && m[key].ValueKind != JsonValueKind.Null; }

		/// <summary>A string value, or a number's text; null when absent.</summary>
		public string Str(string key)
		{
			JsonElement e;
			if (!m.TryGetValue(key, out e)) return null;
			if (e.ValueKind == JsonValueKind.String) return e.GetString();
			if (e.ValueKind == JsonValueKind.Number) return e.GetRawText();
			return null;
		}

		/// <summary>An integral number (or a string holding one).</summary>
		public bool Int(string key, out int value)
		{
			value = 0;
			JsonElement e;
			if (!m.TryGetValue(key, out e)) return false;
			if (e.ValueKind == JsonValueKind.Number) return e.TryGetInt32(out value);
			if (e.ValueKind == JsonValueKind.String) return int.TryParse(e.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return false;
		}

		public bool Bool(string key, bool fallback = false)
		{
			JsonElement e;
			if (!m.TryGetValue(key, out e)) return fallback;
			switch (e.ValueKind)
			{
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number: return e.GetDouble() != 0;
				case JsonValueKind.String: return e.GetString() == "1" || string.Equals(e.GetString(), "true", StringComparison.OrdinalIgnoreCase);
				default: return fallback;
			}
		}

		/// <summary>An array of strings (numbers as their text); null when absent or not an array.</summary>
		public List<string> Strs(string key)
		{
			JsonElement e;
			if (!m.TryGetValue(key, out e) || e.ValueKind != JsonValueKind.Array) return null;
			return e.EnumerateArray().Select(x => x.ValueKind == JsonValueKind.String ? x.GetString() : x.GetRawText()).ToList();
		}

		/// <summary>A nested object's parameters; null when absent or not an object.</summary>
		public Params Sub(string key)
		{
			JsonElement e;
			if (!m.TryGetValue(key, out e) || e.ValueKind != JsonValueKind.Object) return null;
			return Parse(e.GetRawText());
		}
	}

	public static partial class Endpoints
	{
		delegate Dictionary<string, object> Api(ServerState s, Params p);
		delegate Dictionary<string, object> AccountApi(ServerState s, Params p, Account a);

		static readonly Dictionary<string, Api> s_apis = new Dictionary<string, Api>(StringComparer.OrdinalIgnoreCase)
		{
			["VersionCheck"] = VersionCheck,
			["ResourceVersionCheck"] = ResourceVersionCheck,
			["PlatformLogin"] = PlatformLogin,
			["GameLogin"] = Auth(GameLogin),
			["ServiceData"] = Auth(ServiceData),
			["FriendsInfo"] = Auth(FriendsInfo),
			["SportsView"] = Auth(SportsView),
			["Collection"] = Auth(Collection),
			["FreeTicket"] = Auth(FreeTicket),
			["ChallengeList"] = Auth(ChallengeList),
			["StartGame"] = Auth(StartGame),
			["FinishGame"] = Auth(FinishGame),
			["BuyFinalMatchItem"] = Auth(BuyFinalMatchItem),
			["Review"] = Auth(Review),
		};

		public static bool Has(string name) { return Find(name) != null; }

		/// <summary>A listed call, else a static method of that name taking (ServerState, Params, Account), which needs the login (one partial file per part of the game).</summary>
		static Api Find(string name)
		{
			Api api;
			if (s_apis.TryGetValue(name, out api)) return api;
			MethodInfo m = typeof(Endpoints).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, new[] { typeof(ServerState), typeof(Params), typeof(Account) }, null);
			return m == null ? null : Auth((AccountApi)Delegate.CreateDelegate(typeof(AccountApi), m));
		}

		/// <summary>Runs one call (the caller holds the state's lock). An unknown name, unreadable body or maintenance answers an error.</summary>
		public static Dictionary<string, object> Call(ServerState s, string name, string json)
		{
			s.CallLog.Add(name);
			if (s.Maintenance) return Fail(eErrorCode.ServerOperation_Examine);
			Api api = Find(name);
			if (api == null) return Fail(eErrorCode.Unknow);
			Params p = Params.Parse(json);
			if (p == null) return Fail(eErrorCode.Unknow);
			return api(s, p);
		}

		static Dictionary<string, object> Ok() { return new Dictionary<string, object> { ["Result"] = true, ["ERR"] = (int)eErrorCode.Successed }; }
		static Dictionary<string, object> Fail(eErrorCode code) { return new Dictionary<string, object> { ["Result"] = false, ["ERR"] = (int)code }; }
		static Dictionary<string, object> Obj() { return new Dictionary<string, object>(); }

		/// <summary>Calls after PlatformLogin carry UID and the PlatformToken it gave: no UID → Unknow, no account → NotExistsUser, wrong token → InvalidToken.</summary>
		static Api Auth(AccountApi api)
		{
			return (s, p) =>
			{
				string uid = p.Str("UID");
				if (string.IsNullOrEmpty(uid)) return Fail(eErrorCode.Unknow);
				Account a = s.GetAccount(uid);
				if (a == null) return Fail(eErrorCode.NotExistsUser);
				if (a.PlatformToken == null || p.Str("PlatformToken") != a.PlatformToken) return Fail(eErrorCode.InvalidToken);
				s.Refresh(a);
				return api(s, p, a);
			};
		}

		// ---- boot: version, resources, login ----

		// In: clientversion, StoreType, UID. Out: gameserverurl, sref_bannerurl, sref_noticeurl (only when set). Older client → LowClientVersion.
		static Dictionary<string, object> VersionCheck(ServerState s, Params p)
		{
			int version;
			if (!p.Int("clientversion", out version)) return Fail(eErrorCode.Unknow);
			if (version < s.MinClientVersion) return Fail(eErrorCode.LowClientVersion);
			Dictionary<string, object> r = Ok();
			r["gameserverurl"] = s.GameServerUrl;
			r[K.SRef_BannerURL] = s.BannerUrl;
			if (!string.IsNullOrEmpty(s.NoticeUrl)) r[K.SRef_NoticeURL] = s.NoticeUrl;
			return r;
		}

		// In: resourceversion, StoreType. Out: a65 (server's resource version), arrresourcefileurl (the patch zip's URL when the client's is older, with error LowResourceVersion, which the client reads as "patch").
		static Dictionary<string, object> ResourceVersionCheck(ServerState s, Params p)
		{
			int version;
			if (!p.Int("resourceversion", out version)) return Fail(eErrorCode.Unknow);
			bool old = version < s.ResourceVersion;
			Dictionary<string, object> r = old ? Fail(eErrorCode.LowResourceVersion) : Ok();
			r[K.ResourceServerVersion] = s.ResourceVersion;
			r["arrresourcefileurl"] = old ? new List<object> { string.Format(CultureInfo.InvariantCulture, s.PatchUrlFormat, s.ResourceVersion) } : new List<object>();
			return r;
		}

		// In: UID, Name, StoreType, LanguageCode, ProfileURL. A new UID gets a fresh account. Out: PlatformToken (new each login), UID, Name, ProfileURL.
		static Dictionary<string, object> PlatformLogin(ServerState s, Params p)
		{
			string uid = p.Str("UID");
			if (string.IsNullOrEmpty(uid)) return Fail(eErrorCode.Unknow);
			string name = p.Str("Name"), profile = p.Str("ProfileURL");
			Account a = s.GetAccount(uid) ?? s.CreateAccount(uid, name, string.IsNullOrEmpty(profile) ? null : profile);
			if (!string.IsNullOrEmpty(name)) a.Name = name;
			if (!string.IsNullOrEmpty(profile)) a.ProfileUrl = profile;
			a.PlatformToken = Guid.NewGuid().ToString("N");
			Dictionary<string, object> r = Ok();
			r[K.PlatformToken] = a.PlatformToken;
			r["UID"] = a.Uid;
			r["Name"] = a.Name;
			r[K.ProfileURL] = a.ProfileUrl;
			return r;
		}

		// Everything Title.GameLoginCallback reads (LoadGameInfo, LoadEtc, LoadCharacter, LoadEquipment, LoadSports, LoadGiftItem, LoadDailyReward).
		// The first login of the day advances daily attendance (day 1, 2, 3, 1, ...) and pays its reward.
		static Dictionary<string, object> GameLogin(ServerState s, Params p, Account a)
		{
			Dictionary<string, object> r = Ok();
			DateTime today = s.Now().Date;
			bool attendance = a.LastAttendance != today;
			if (attendance)
			{
				a.LastAttendance = today;
				a.AttendanceCount = a.AttendanceCount % ServerState.AttendanceRewards.Length + 1;
				int[] reward = ServerState.AttendanceRewards[a.AttendanceCount - 1];
				if (reward[1] == (int)CommonDefine.DailyAttendanceRewardType.GameMoney) a.GameMoney += reward[2];
				else if (reward[1] == (int)CommonDefine.DailyAttendanceRewardType.Cash) a.Cash += reward[2];
				else a.Stamina += reward[2];
			}
			r[K.IsJoinedUser] = a.IsJoined;
			r[K.UserLevel] = a.Level;
			r[K.UserExp] = a.Exp;
			r[K.MaxStamina] = a.MaxStamina;
			r[K.Stamina] = a.Stamina;
			r[K.RemainStaminaRecoveryTime] = s.StaminaRemainSec(a);
			r[K.IsReceiveStamina] = a.ReceiveStamina ? 1 : 0;
			r[K.IsReceiveChallenge] = a.ReceiveChallenge ? 1 : 0;
			r[K.IsOpenFacebook] = 1;
			r[K.GameMoney] = a.GameMoney;
			r[K.Cash] = a.Cash;
			r[K.BuyCashCnt] = a.BuyCashCount;
			r[K.BScore] = a.TotalBest;
			r[K.WBScore] = a.TotalWeeklyBest;
			r[K.WinCnt] = a.Win;
			r[K.DrawCnt] = a.Draw;
			r[K.LoseCnt] = a.Lose;
			r[K.InvitedFriendTotalCount] = a.InvitedFriendCount;
			r[K.RemainGiftPoint] = a.GiftPoint;
			r[K.Reviewed] = a.Reviewed;
			r[K.IsFirstTimeBuyer] = a.BuyCashCount == 0;
			r[K.SRef_WeeklyFriendRank_EndTime] = s.WeekRemainSec();
			r[K.SuperItemPurchaseCount] = 0;
			r[K.FirstSuperItemType] = s.SuperItems[0];
			r[K.SecondSuperItemType] = s.SuperItems[1];
			r[K.ArrChar] = CharList(a);
			r[K.ArrEquip] = EquipList(a);
			r[K.CharTrainingList] = TrainingList(s, a.Chars, K.CharID);
			r[K.EquipTrainingList] = TrainingList(s, a.Equips, K.EquipID);
			r[K.ArrSports] = a.Sports.Values.Select(x => (object)new Dictionary<string, object>
			{
				[K.SportsType] = x.Sport, [K.BScore] = x.Best, [K.WBScore] = x.WeeklyBest, [K.UseCharID] = x.CharId, [K.UseEquipID] = x.EquipId,
				[K.MercenaryType] = (int)CommonDefine.SupporterType.Invalid, [K.RemainMercenaryCoolTime] = 0,	// no supporter chosen
			}).ToList();
			r[K.ArrGift] = GiftList(s, a);
			r[K.IsOpenPopUpDailyAttendance] = attendance;
			r[K.DailyAttendanceCnt] = a.AttendanceCount;
			LastWeekRank(s, a, r);
			r[K.EventHalloWeenOnOff] = s.Halloween;
			r[K.PumpKin] = a.Pumpkins;
			r[K.Candy] = a.Candies;
			a.IsJoined = true;
			return r;
		}

		// Out: ServiceData { v15, w01, w02, w09, w10, ServerVersion, GachaCostInfo [b66, a78, Cost], x19 [b39 day, b41 type, a57 amount], EventSwitch_LikeFaceBook { IsOn } }, ev60 (coupon button), ev63 (free cash button), LikeFacebook.
		static Dictionary<string, object> ServiceData(ServerState s, Params p, Account a)
		{
			Dictionary<string, object> data = new Dictionary<string, object>
			{
				[K.IsOCBScoreEvent] = false,
				[K.SRef_StaminaRecoverySec] = s.StaminaRecoverySec,
				[K.SRef_SendStaminaDelayTime] = ContentsDefine.i32SendStaminaDelayTime,
				[K.SRef_EquipDurabilityMax] = ServerState.EquipDurabilityMax,
				[K.SRef_EquipRepairGameMoney] = RepairGameMoney,
				[K.ServerVersion] = "1",
				// The gachas BuyGacha sells (GachaCost), then Christmas_Once (10 cash).
				[K.GachaCostInfo] = GachaCost.Select((cost, type) => (object)Gacha(type, cost[0], cost[1])).Append(Gacha((int)CommonDefine.GachaType.Christmas_Once, (int)CommonDefine.CostType.Cash, 10)).ToList(),
				[K.ArrDailyAttendanceReward] = ServerState.AttendanceRewards.Select(x => (object)new Dictionary<string, object>
					{ [K.DailyAttendanceCnt] = x[0], [K.DailyAttendanceRewardType] = x[1], [K.Amount] = x[2] }).ToList(),
				[K.EventSwitch_LikeFaceBook] = new Dictionary<string, object> { [K.IsOn] = false },
			};
			Dictionary<string, object> r = Ok();
			r[K.ServiceData] = data;
			r[K.EventCouponOnOff] = true;
			r[K.CPIOnOff] = true;
			r[K.EventLikeFacebook] = false;
			return r;
		}

		static Dictionary<string, object> Gacha(int type, int costType, int cost)
		{
			return new Dictionary<string, object> { [K.GachaType] = type, [K.CostType] = costType, [K.Cost] = cost };
		}

		// In: Friends (the platform friends' UIDs; when absent, the account's own stand-in friends). Out: FriendsInfo { uid → a85, a12, a13, v04, b95, v14, Name, ProfileURL, v11, b50, b49, b51, x03 [SportsType, a12, a13, a40, b02, a49, b03] }, for each UID that has an account.
		static Dictionary<string, object> FriendsInfo(ServerState s, Params p, Account a)
		{
			List<string> uids = p.Strs(K.Friends) ?? a.Friends;
			Dictionary<string, object> info = new Dictionary<string, object>();
			foreach (string uid in uids.Distinct())
			{
				Account f = s.GetAccount(uid);
				if (f == null || f == a) continue;
				s.Refresh(f);
				info[uid] = new Dictionary<string, object>
				{
					[K.UserLevel] = f.Level, [K.BScore] = f.TotalBest, [K.WBScore] = f.TotalWeeklyBest,
					[K.IsReceiveStamina] = f.ReceiveStamina, [K.RemainSendTime] = 0, [K.IsDormantUser] = false,
					["Name"] = f.Name, [K.ProfileURL] = f.ProfileUrl, [K.IsReceiveChallenge] = f.ReceiveChallenge,
					[K.WinCnt] = f.Win, [K.DrawCnt] = f.Draw, [K.LoseCnt] = f.Lose,
					[K.ArrSports] = f.Sports.Values.Select(x => (object)new Dictionary<string, object>
					{
						[K.SportsType] = x.Sport, [K.BScore] = x.Best, [K.WBScore] = x.WeeklyBest,
						[K.CharID] = x.CharId, [K.CharLevel] = x.CharLevel, [K.EquipID] = x.EquipId, [K.EquipLevel] = x.EquipLevel,
					}).ToList(),
				};
			}
			Dictionary<string, object> r = Ok();
			r[K.FriendsInfo] = info;
			return r;
		}

		// Out: SportsView [SportsType, SportsLineType, SportsBadgeType, IsSpecialArea, SportsServiceType] for sports 1-18 in order (line 0-17; the client moves lines 16+ up one to make room for Random).
		static Dictionary<string, object> SportsView(ServerState s, Params p, Account a)
		{
			List<object> list = new List<object>();
			for (int sport = ServerState.FirstSport; sport <= ServerState.LastSport; sport++)
			{
				list.Add(new Dictionary<string, object>
				{
					[K.SportsType] = sport, [K.SportsLineType] = sport - ServerState.FirstSport, [K.SportsBadgeType] = 0, [K.IsSpecialArea] = false,
					[K.SportsServiceType] = s.ServicedSports.Contains(sport) ? (int)CommonDefine.SportsServiceType.Service : (int)CommonDefine.SportsServiceType.Ready,
				});
			}
			Dictionary<string, object> r = Ok();
			r[K.SportsView] = list;
			return r;
		}

		// Out: CollectionData [CollectionType (0 character, 1 equipment), CollectionID] for everything the account holds.
		static Dictionary<string, object> Collection(ServerState s, Params p, Account a)
		{
			List<object> list = new List<object>();
			foreach (SportRecord x in a.Sports.Values)
			{
				list.Add(new Dictionary<string, object> { [K.CollectionType] = (int)CommonDefine.CollectionType.Char, [K.CollectionID] = x.CharId });
				list.Add(new Dictionary<string, object> { [K.CollectionType] = (int)CommonDefine.CollectionType.Equip, [K.CollectionID] = x.EquipId });
			}
			Dictionary<string, object> r = Ok();
			r[K.CollectionData] = list;
			return r;
		}

		// Out: FreeList [FreeID (0-3: gacha equip, char, gold equip, gold char), FreeCount]; the stand-in gives no free tickets.
		static Dictionary<string, object> FreeTicket(ServerState s, Params p, Account a)
		{
			Dictionary<string, object> r = Ok();
			r[K.FreeList] = Enumerable.Range(0, 4).Select(id => (object)new Dictionary<string, object> { [K.FreeID] = id, [K.FreeCount] = 0 }).ToList();
			return r;
		}

		// Out: x21 (sent, open or ended, not expired) [b65 id, b53 target UID, b54 state, SportsType, b55 my score, b56 target score, a59 seconds left];
		// x22 (received, open) [b65 id, a54 sender UID, SportsType, b58 sender's score, b59 sender's character, b60 sender's equipment, b93 sender's bonus, a59 seconds left].
		static Dictionary<string, object> ChallengeList(ServerState s, Params p, Account a)
		{
			DateTime now = s.Now();
			Dictionary<string, object> r = Ok();
			r[K.ArrSendChallengeInfo] = s.Challenges.Where(c => c.FromUid == a.Uid && c.Expires > now).Select(c => (object)new Dictionary<string, object>
			{
				[K.ChallengeID] = c.Id, [K.TargetUID] = c.ToUid, [K.ChallengeState] = c.Ended ? (int)CommonDefine.ChallengeState.ChallengeEnd : (int)CommonDefine.ChallengeState.ChallengeIng, [K.SportsType] = c.Sport,
				[K.MyScore] = c.FromScore, [K.TargetScore] = c.ToScore, [K.RemainDeleteTime] = (int)(c.Expires - now).TotalSeconds,
			}).ToList();
			r[K.ArrReceiveChallengeInfo] = s.Challenges.Where(c => c.ToUid == a.Uid && !c.Ended && c.Expires > now).Select(c => (object)new Dictionary<string, object>
			{
				[K.ChallengeID] = c.Id, [K.FromUID] = c.FromUid, [K.SportsType] = c.Sport, [K.FromScore] = c.FromScore,
				[K.FromCharID] = c.FromCharId, [K.FromEquipID] = c.FromEquipId, [K.BonusScore] = c.FromBonus, [K.RemainDeleteTime] = (int)(c.Expires - now).TotalSeconds,
			}).ToList();
			return r;
		}

		// ---- a match ----

		const int ChallengeDays = 3, DailyChallengeLimit = 10;

		// In: SportsType (1-18); for a new challenge or re-challenge also v15 true and b63 the target's UID.
		// Spends one stamina (LackStamina when there is none) and one point of the sport's equipment durability (not below 0).
		// Out: b33 game token, a07 stamina, a08 seconds to the next point, a38 equipment in use, a50 its durability, a35 supporter cool time, a98 supporter type (255: none), a97 supporter UID, b94 challenge key (challenge only).
		static Dictionary<string, object> StartGame(ServerState s, Params p, Account a)
		{
			int sport;
			if (!p.Int(K.SportsType, out sport) || !ServerState.IsSport(sport)) return Fail(eErrorCode.Unknow);
			string target = null;
			if (p.Bool(K.IsChallenge))
			{
				target = p.Str(K.ChallengeTargetUID);
				if (string.IsNullOrEmpty(target)) return Fail(eErrorCode.Unknow);
				if (s.GetAccount(target) == null || target == a.Uid) return Fail(eErrorCode.NotExistsTargetUser);
				DateTime now = s.Now();
				if (s.Challenges.Any(c => c.FromUid == a.Uid && c.ToUid == target && !c.Ended && c.Expires > now)) return Fail(eErrorCode.AlreadyChallenging);
				if (s.Challenges.Count(c => c.FromUid == a.Uid && c.Sent.Date == now.Date) >= DailyChallengeLimit) return Fail(eErrorCode.DailyRequestOver);
			}
			if (!s.SpendStamina(a)) return Fail(eErrorCode.LackStamina);
			SportRecord rec = a.Sport(sport);
			rec.Durability = Math.Max(0, rec.Durability - 1);
			a.Open = new OpenGame { Token = s.NextToken(), Sport = sport, ChallengeTarget = target, ChallengeKey = target == null ? 0 : s.NextToken() };
			Dictionary<string, object> r = Ok();
			r[K.GameToken] = a.Open.Token;
			r[K.Stamina] = a.Stamina;
			r[K.RemainStaminaRecoveryTime] = s.StaminaRemainSec(a);
			r[K.UseEquipID] = rec.EquipId;
			r[K.Durability] = rec.Durability;
			r[K.RemainMercenaryCoolTime] = 0;
			r[K.MercenaryType] = (int)CommonDefine.SupporterType.Invalid;
			r[K.MercenaryUID] = string.Empty;
			if (target != null) r[K.ChallengeKey] = a.Open.ChallengeKey;
			return r;
		}

		const int MaxScore = 100000000, MaxExpPerGame = 5000, MaxGameMoneyPerGame = 100000;

		// In: b33 (the token StartGame gave), SportsType (the started sport), a13 score, a04 exp earned, a09 game money earned; v06, b36, ev51, a71-a73 are taken and ignored.
		// Challenge (FinishGameChallenge, same URL): b62 type (1 new, 2 re-challenge: b63 target, b93 bonus, b94 key; 3 accept: b65 id, b63 sender).
		// Rule: the score raises the sport's best and weekly best; exp and game money are added as the client counted them
		// (negative → Unknow; capped at 5000 exp and 100000 game money a game); level rises by AddExp's rule.
		// Out: a04 exp within the level, a85 level, a74 game money, a12 / a13 account best and weekly best (sum of the six best sports);
		// new/re-challenge: b65 id, b54 state (0 open), b63 target, a59 the target's score (0: not played yet);
		// accept: b65, b63 sender, a59 sender's score, b56 my score, b50/b49/b51 my wins/draws/losses, v12 whether I won.
		static Dictionary<string, object> FinishGame(ServerState s, Params p, Account a)
		{
			int token, sport, score, exp, money;
			if (!p.Int(K.GameToken, out token) || !p.Int(K.SportsType, out sport) || !p.Int(K.WBScore, out score) || !p.Int(K.Exp, out exp) || !p.Int(K.GameMoney, out money))
				return Fail(eErrorCode.Unknow);
			if (a.Open == null || a.Open.Token != token || a.Open.Sport != sport || score < 0 || score > MaxScore || exp < 0 || money < 0)
				return Fail(eErrorCode.Unknow);
			int challengeType = 0;
			if (p.Has(K.ChallengeType) && !p.Int(K.ChallengeType, out challengeType)) return Fail(eErrorCode.Unknow);
			Challenge accepted = null;
			if (challengeType == (int)CommonDefine.ChallengeType.Accept)
			{
				int id;
				if (!p.Int(K.ChallengeID, out id)) return Fail(eErrorCode.Unknow);
				accepted = s.Challenges.FirstOrDefault(c => c.Id == id && c.ToUid == a.Uid && !c.Ended && c.Expires > s.Now());
				if (accepted == null) return Fail(eErrorCode.Unknow);
			}
			else if (challengeType == (int)CommonDefine.ChallengeType.NewChallenge || challengeType == (int)CommonDefine.ChallengeType.ReChallenge)
			{
				int key;
				if (a.Open.ChallengeTarget == null || p.Str(K.ChallengeTargetUID) != a.Open.ChallengeTarget
					|| !p.Int(K.ChallengeKey, out key) || key != a.Open.ChallengeKey) return Fail(eErrorCode.Unknow);
			}
			else if (challengeType != 0) return Fail(eErrorCode.Unknow);

			OpenGame open = a.Open;
			a.Open = null;
			a.Games++;
			ServerState.RecordScore(a, sport, score);
			ServerState.AddExp(a, Math.Min(exp, MaxExpPerGame));
			a.GameMoney += Math.Min(money, MaxGameMoneyPerGame);

			Dictionary<string, object> r = Ok();
			r[K.Exp] = a.Exp;
			r[K.UserLevel] = a.Level;
			r[K.RemainGameMoney] = a.GameMoney;
			r[K.BScore] = a.TotalBest;
			r[K.WBScore] = a.TotalWeeklyBest;
			if (challengeType == (int)CommonDefine.ChallengeType.NewChallenge || challengeType == (int)CommonDefine.ChallengeType.ReChallenge)
			{
				int bonus;
				p.Int(K.BonusScore, out bonus);
				SportRecord rec = a.Sport(sport);
				DateTime now = s.Now();
				Challenge c = new Challenge
				{
					Id = s.NextChallengeId(), FromUid = a.Uid, ToUid = open.ChallengeTarget, Sport = sport, FromScore = score, FromBonus = bonus,
					FromCharId = rec.CharId, FromEquipId = rec.EquipId, Sent = now, Expires = now.AddDays(ChallengeDays),
				};
				s.Challenges.Add(c);
				r[K.ChallengeID] = c.Id;
				r[K.ChallengeState] = (int)CommonDefine.ChallengeState.ChallengeIng;
				r[K.ChallengeTargetUID] = c.ToUid;
				r[K.RemainDeleteTime] = 0;
			}
			else if (accepted != null)
			{
				accepted.ToScore = score;
				accepted.Ended = true;
				Account sender = s.GetAccount(accepted.FromUid);
				int cmp = score.CompareTo(accepted.FromScore);
				if (cmp > 0) { a.Win++; if (sender != null) sender.Lose++; }
				else if (cmp < 0) { a.Lose++; if (sender != null) sender.Win++; }
				else { a.Draw++; if (sender != null) sender.Draw++; }
				r[K.ChallengeID] = accepted.Id;
				r[K.ChallengeTargetUID] = accepted.FromUid;
				r[K.RemainDeleteTime] = accepted.FromScore;
				r[K.TargetScore] = score;
				r[K.WinCnt] = a.Win;
				r[K.DrawCnt] = a.Draw;
				r[K.LoseCnt] = a.Lose;
				r[K.IsChallengeWin] = cmp > 0;
			}
			return r;
		}

		// In: a78 cost type (0 game money: 1000, 1 cash: 3). Short → LackGameMoney / LackCash. Out: a74 game money, a75 cash.
		static Dictionary<string, object> BuyFinalMatchItem(ServerState s, Params p, Account a)
		{
			int costType;
			if (!p.Int(K.CostType, out costType) || (costType != (int)CommonDefine.CostType.GameMoney && costType != (int)CommonDefine.CostType.Cash)) return Fail(eErrorCode.Unknow);
			if (costType == (int)CommonDefine.CostType.GameMoney)
			{
				if (a.GameMoney < ServerState.FinalMatchItemGameMoney) return Fail(eErrorCode.LackGameMoney);
				a.GameMoney -= ServerState.FinalMatchItemGameMoney;
			}
			else
			{
				if (a.Cash < ServerState.FinalMatchItemCash) return Fail(eErrorCode.LackCash);
				a.Cash -= ServerState.FinalMatchItemCash;
			}
			Dictionary<string, object> r = Ok();
			r[K.RemainGameMoney] = a.GameMoney;
			r[K.RemainCash] = a.Cash;
			return r;
		}

		// Gives 10 cash once; a second review → Reviewed. Out: a75 cash.
		static Dictionary<string, object> Review(ServerState s, Params p, Account a)
		{
			if (a.Reviewed) return Fail(eErrorCode.Reviewed);
			a.Reviewed = true;
			a.Cash += ServerState.ReviewRewardCash;
			Dictionary<string, object> r = Ok();
			r[K.RemainCash] = a.Cash;
			return r;
		}
	}
}
