// Stand-in for the game's server: the server state (settings the tests set, the accounts, the challenges) and the account rules (stamina, level, scores). Plain stand-in: an in-memory account per UID; not the real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaltaRio;

namespace GameServer
{
	/// <summary>One sport of an account: the character and equipment in use there, and the scores.</summary>
	public class SportRecord
	{
		public int Sport, CharId, CharLevel = 1, EquipId, EquipLevel = 1, Durability = ServerState.EquipDurabilityMax;
		public int Best, WeeklyBest;
	}

	/// <summary>A friend challenge: sent by FromUid to ToUid in one sport, open until ToUid plays it or it expires.</summary>
	public class Challenge
	{
		public int Id, Sport, FromScore, FromBonus, FromCharId, FromEquipId, ToScore;
		public string FromUid, ToUid;
		public bool Ended;
		public DateTime Sent, Expires;
	}

	/// <summary>A game started by StartGame and not yet finished.</summary>
	public class OpenGame
	{
		public int Token, Sport, ChallengeKey;
		public string ChallengeTarget;
	}

	public class Account
	{
		public string Uid, Name, ProfileUrl, PlatformToken;
		public bool IsJoined, Reviewed, ReceiveStamina = true, ReceiveChallenge = true;
		public int Level = 1, Exp, GameMoney, Cash, Stamina, MaxStamina, GiftPoint, BuyCashCount, InvitedFriendCount;
		public int Win, Draw, Lose, AttendanceCount, WeekKey, Games;
		// The Halloween event's pumpkins and candies (see ServerState.Halloween).
		public int Pumpkins = ServerState.StartPumpkins, Candies = ServerState.StartCandies;
		public DateTime StaminaAnchor, LastAttendance;
		public SortedDictionary<int, SportRecord> Sports = new SortedDictionary<int, SportRecord>();
		public List<string> Friends = new List<string>();
		public OpenGame Open;

		public SportRecord Sport(int sport) { SportRecord r; return Sports.TryGetValue(sport, out r) ? r : null; }
		public int BestScore(int sport) { SportRecord r = Sport(sport); return r == null ? 0 : r.Best; }
		public int WeeklyBestScore(int sport) { SportRecord r = Sport(sport); return r == null ? 0 : r.WeeklyBest; }
		/// <summary>The account's best: the sum of its six highest sport bests (the client ranks the six best sports).</summary>
		public int TotalBest { get { return Sports.Values.Select(r => r.Best).OrderByDescending(x => x).Take(6).Sum(); } }
		public int TotalWeeklyBest { get { return Sports.Values.Select(r => r.WeeklyBest).OrderByDescending(x => x).Take(6).Sum(); } }
		/// <summary>The real-money purchases BuyCash_Step1 opened, by purchase token (see Endpoints.Shop).</summary>
		public Dictionary<string, Purchase> Purchases = new Dictionary<string, Purchase>();
		/// <summary>The owned characters and equipment by id (made from the sports' starters at first use: see Endpoints.Roster).</summary>
		public Dictionary<int, RosterItem> Chars, Equips;
		// Social: the mailbox (null until first read, see Endpoints.GiftsOf), coupons used, friends bragged to, and counts per kind and day.
		public List<Gift> Gifts;
		public HashSet<string> UsedCoupons = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public List<string> BoastedTo = new List<string>();
		public Dictionary<string, int> DailyCounts = new Dictionary<string, int>();
		/// <summary>The week (WeekKey) that ended last for this account and its total weekly best then; the week whose ranking the account was last shown.</summary>
		public int LastWeekKey, LastWeekScore, LastWeekShown;
	}

	public class ServerState
	{
		// The stand-in friends. Every new account has them as friends, and each has an account here with some scores.
		// The Facebook stand-in reports the same UIDs and names as the player's installed friends:
		//   UID               Name
		//   100000000000101   Robin Hale
		//   100000000000102   Casey Lund
		//   100000000000103   Jordan Reyes
		// (Any UID can log in; 100000000000100 "Sam Player" is the one suggested for the Facebook stand-in's own user. Its
		// friends 100000000000104-106 don't play: they have no account here and are only invited.)
		public static readonly string[][] StandInFriends =
		{
			new[] { "100000000000101", "Robin Hale" },
			new[] { "100000000000102", "Casey Lund" },
			new[] { "100000000000103", "Jordan Reyes" },
		};

		// New account: level 1, 5000 game money, 20 cash, stamina 5 of 5, in every sport 1-18 the character
		// and equipment with id sport*100+1 (Tennis 601), level 1, durability 20.
		public const int StartGameMoney = 5000, StartCash = 20, DefaultStamina = ContentsDefine.DefaultStaminaCount, MaxStaminaLimit = ContentsDefine.MaxStaminaCount, EquipDurabilityMax = ContentsDefine.EquipDurabilityMax;
		public const int LevelExp = 150, MaxLevel = ContentsDefine.btUserMaxLev, ReviewRewardCash = ContentsDefine.ReviewRewardCash;
		public const int FinalMatchItemGameMoney = ContentsDefine.i32FinalMatchItemGameMoney, FinalMatchItemCash = ContentsDefine.i32FinalMatchItemCash;
		public const int StartPumpkins = 5, StartCandies = 30;
		public const int FirstSport = 1, LastSport = 18;	// CommonDefine.Game Baseball .. ShortTrack
		public static int StarterCharId(int sport) { return sport * 100 + 1; }
		public static int StarterEquipId(int sport) { return sport * 100 + 1; }
		// Daily attendance rewards (day, DailyAttendanceRewardType: 0 game money, 1 cash, 2 stamina, amount).
		public static readonly int[][] AttendanceRewards = { new[] { 1, 0, ContentsDefine.i32DailyAttendanceReward1_Amount }, new[] { 2, 0, ContentsDefine.i32DailyAttendanceReward2_Amount }, new[] { 3, 1, ContentsDefine.i32DailyAttendanceReward3_Amount } };

		// Settings the tests set.
		public int MinClientVersion = 0;
		public bool Maintenance = false;
		public int ResourceVersion = 1;
		/// <summary>The cash a new account starts with (--cash).</summary>
		public int NewAccountCash = StartCash;
		/// <summary>The Halloween event is on (--halloween): the login says so, and the candy-priced equipment is sold.</summary>
		public bool Halloween = false;
		public int StaminaRecoverySec = ContentsDefine.i32StaminaRecoverySec;
		/// <summary>The two super items (SuperItemType) every account holds at login: Normal_CoinBonus and Upgrade_LastTimeUp.</summary>
		public int[] SuperItems = { (int)CommonDefine.SuperItemType.Normal_CoinBonus, (int)CommonDefine.SuperItemType.Upgrade_LastTimeUp };
		public string GameServerUrl = "http://game.server.example";
		public string PatchUrlFormat = "http://patch.server.example/Patch/Resource_{0}.zip";
		public string BannerUrl = "http://games.example/BandSports_Notice/AD/Rank_Banner.png";
		/// <summary>When set, VersionCheck sends it as sref_noticeurl and the client opens its notice web view.</summary>
		public string NoticeUrl = null;
		/// <summary>Null gives a band-posting file with no entry.</summary>
		public string BandPostingEventUrl = "http://games.example/BandSports_Notice/Posting/Event.html";
		/// <summary>Sports answered as in service by SportsView; the other sports 1-18 are answered as Ready.</summary>
		public HashSet<int> ServicedSports = new HashSet<int> { 1, 3, 6, 8, 10, 12, 14, 15, 16, 18 };
		public Func<DateTime> Now = () => DateTime.UtcNow;

		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		public readonly List<Challenge> Challenges = new List<Challenge>();
		/// <summary>Every API call by name, in order (including refused ones).</summary>
		public readonly List<string> CallLog = new List<string>();
		int m_nextToken = 1000, m_nextChallenge = 1;

		public ServerState()
		{
			for (int i = 0; i < StandInFriends.Length; i++)
			{
				Account f = CreateAccount(StandInFriends[i][0], StandInFriends[i][1], null);
				f.IsJoined = true;
				f.Level = 3 + 3 * i;
				f.Win = i; f.Lose = 1;
				foreach (SportRecord r in f.Sports.Values)
				{
					if (!ServicedSports.Contains(r.Sport)) continue;
					r.Best = 2000 + 500 * r.Sport + 3000 * i;
					r.WeeklyBest = r.Best * 4 / 5;
				}
			}
		}

		/// <summary>The live account of a UID (null when there is none). Read it under lock(state) while the server runs.</summary>
		public Account GetAccount(string uid)
		{
			lock (this) { Account a; return uid != null && Accounts.TryGetValue(uid, out a) ? a : null; }
		}

		/// <summary>The stamina an account has now, counting the points recovered since its last change.</summary>
		public int CurrentStamina(string uid)
		{
			lock (this) { Account a = GetAccount(uid); if (a == null) return 0; Recover(a); return a.Stamina; }
		}

		public Account CreateAccount(string uid, string name, string profileUrl)
		{
			Account a = new Account { Uid = uid, Name = name ?? string.Empty, ProfileUrl = profileUrl ?? ProfileUrlOf(uid) };
			a.GameMoney = StartGameMoney; a.Cash = NewAccountCash;
			a.Stamina = a.MaxStamina = DefaultStamina;
			a.StaminaAnchor = Now();
			a.WeekKey = WeekKey(Now());
			for (int s = FirstSport; s <= LastSport; s++)
				a.Sports[s] = new SportRecord { Sport = s, CharId = StarterCharId(s), EquipId = StarterEquipId(s) };
			foreach (string[] f in StandInFriends)
				if (f[0] != uid) a.Friends.Add(f[0]);
			Accounts[uid] = a;
			return a;
		}

		public static string ProfileUrlOf(string uid) { return "https://graph.facebook.com/" + uid + "/picture"; }

		public int NextToken() { return ++m_nextToken; }
		public int NextChallengeId() { return m_nextChallenge++; }

		/// <summary>Brings an account up to date: recovered stamina, and weekly bests cleared when a new week (ISO, UTC) began.</summary>
		public void Refresh(Account a)
		{
			Recover(a);
			int week = WeekKey(Now());
			if (a.WeekKey != week)
			{
				a.LastWeekKey = a.WeekKey;
				a.LastWeekScore = a.TotalWeeklyBest;
				a.WeekKey = week;
				foreach (SportRecord r in a.Sports.Values) r.WeeklyBest = 0;
			}
		}

		/// <summary>One point per StaminaRecoverySec since the anchor, up to the maximum; a full account's anchor stays at now.</summary>
		public void Recover(Account a)
		{
			DateTime now = Now();
			if (a.Stamina >= a.MaxStamina) { a.StaminaAnchor = now; return; }
			int points = (int)((now - a.StaminaAnchor).TotalSeconds / StaminaRecoverySec);
			if (points <= 0) return;
			a.Stamina = Math.Min(a.MaxStamina, a.Stamina + points);
			a.StaminaAnchor = a.Stamina >= a.MaxStamina ? now : a.StaminaAnchor.AddSeconds(points * (double)StaminaRecoverySec);
		}

		/// <summary>Seconds until the next stamina point (a whole period when stamina is full).</summary>
		public int StaminaRemainSec(Account a)
		{
			if (a.Stamina >= a.MaxStamina) return StaminaRecoverySec;
			int passed = (int)(Now() - a.StaminaAnchor).TotalSeconds;
			return Math.Max(1, StaminaRecoverySec - passed);
		}

		public bool SpendStamina(Account a)
		{
			Recover(a);
			if (a.Stamina <= 0) return false;
			if (a.Stamina >= a.MaxStamina) a.StaminaAnchor = Now();
			a.Stamina--;
			return true;
		}

		/// <summary>Exp is kept within the level, as the client shows it: level L needs L*150 exp to reach L+1 (up to level 99).</summary>
		public static void AddExp(Account a, int exp)
		{
			a.Exp += exp;
			while (a.Level < MaxLevel && a.Exp >= a.Level * LevelExp)
			{
				a.Exp -= a.Level * LevelExp;
				a.Level++;
			}
		}

		/// <summary>Records a finished score: the sport's best and weekly best rise to it.</summary>
		public static void RecordScore(Account a, int sport, int score)
		{
			SportRecord r = a.Sport(sport);
			if (r == null) { r = new SportRecord { Sport = sport, CharId = StarterCharId(sport), EquipId = StarterEquipId(sport) }; a.Sports[sport] = r; }
			r.Best = Math.Max(r.Best, score);
			r.WeeklyBest = Math.Max(r.WeeklyBest, score);
		}

		public static int WeekKey(DateTime t) { return ISOWeek.GetYear(t) * 100 + ISOWeek.GetWeekOfYear(t); }

		/// <summary>Seconds until the weekly ranking ends (next Monday 00:00 UTC).</summary>
		public int WeekRemainSec()
		{
			DateTime now = Now();
			int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			if (days == 0) days = 7;
			return (int)(now.Date.AddDays(days) - now).TotalSeconds;
		}

		public static bool IsSport(int sport) { return sport >= FirstSport && sport <= LastSport; }
	}
}
