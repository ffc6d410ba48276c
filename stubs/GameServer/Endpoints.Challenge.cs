// Stand-in for the game's server: the friend challenge check and last week's ranking at login. Plain stand-in: the in-memory accounts; not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaRio;
using K = DaltaRio.PacketKey;

namespace GameServer
{
	public static partial class Endpoints
	{
		// Last week's rank rewards for ranks 1, 2 and 3 (game money), as the client's ContentsDefine has them.
		public static readonly int[] LastWeekRankRewards = { ContentsDefine.i32LastWeeklyRankRewardAmount_Rank1, ContentsDefine.i32LastWeeklyRankRewardAmount_Rank2, ContentsDefine.i32LastWeeklyRankRewardAmount_Rank3 };

		/// <summary>
		/// The first login after a week in which the account played: a33, a67 [a14 its total weekly best then, a15 its rank],
		/// a68 [UID, a14, a15 for each friend with an account], w39/w41/w43 the rewards of ranks 1-3. Rank: one more than
		/// the number of players (the account and its friends) who scored more that week.
		/// </summary>
		static void LastWeekRank(ServerState s, Account a, Dictionary<string, object> r)
		{
			int lastWeek = ServerState.WeekKey(s.Now().AddDays(-7));
			if (a.LastWeekKey != lastWeek || a.LastWeekShown == lastWeek) return;
			a.LastWeekShown = lastWeek;

			List<Account> players = new List<Account> { a };
			foreach (string uid in a.Friends)
			{
				Account f = s.GetAccount(uid);
				if (f == null) continue;
				s.Refresh(f);
				players.Add(f);
			}
			Func<Account, int> score = x => x.LastWeekKey == lastWeek ? x.LastWeekScore : 0;
			Func<Account, Dictionary<string, object>> entry = x => new Dictionary<string, object>
			{
				["UID"] = x.Uid, [K.LastWBScore] = score(x), [K.CurRank] = 1 + players.Count(y => score(y) > score(x)),
			};

			r[K.IsViewLastWeekRank] = true;
			r[K.WeeklyMyRank] = new List<object> { entry(a) };
			r[K.WeeklyRank] = players.Where(x => x != a).Select(x => (object)entry(x)).ToList();
			r[K.SRef_LastWeeklyRankRewardAmount_Rank1] = LastWeekRankRewards[0];
			r[K.SRef_LastWeeklyRankRewardAmount_Rank2] = LastWeekRankRewards[1];
			r[K.SRef_LastWeeklyRankRewardAmount_Rank3] = LastWeekRankRewards[2];
		}
	

		// ---- start options: the friends' side of challenges and last week, which the one player of the Facebook stand-in cannot play ----

		public const string StandInUser = "100000000000100";
		public static readonly string[] ChallengeOptions = { "--refuse-challenges", "--challenge-from", "--last-week" };

		/// <summary>
		/// --refuse-challenges UID: that account takes no challenges. --challenge-from UID:SPORT:SCORE: that friend has sent the
		/// stand-in user a challenge in the sport with the score. --last-week SCORE: last week the stand-in friends scored their
		/// weekly bests and the stand-in user SCORE, so the user's first login shows last week's ranking. False for a bad value.
		/// </summary>
		public static bool ApplyChallengeOption(ServerState s, string option, string value)
		{
			lock (s)
			{
				Account user = s.GetAccount(StandInUser) ?? s.CreateAccount(StandInUser, "Sam Player", null);
				string[] parts = value.Split(':');
				int sport, score;
				if (option == "--refuse-challenges")
				{
					Account a = s.GetAccount(value);
					if (a == null) return false;
					a.ReceiveChallenge = false;
				}
				else if (option == "--challenge-from")
				{
					Account from = s.GetAccount(parts[0]);
					if (from == null || parts.Length != 3 || !int.TryParse(parts[1], out sport) || !ServerState.IsSport(sport) || !int.TryParse(parts[2], out score)) return false;
					SportRecord rec = from.Sport(sport);
					s.Challenges.Add(new Challenge
					{
						Id = s.NextChallengeId(), FromUid = from.Uid, ToUid = StandInUser, Sport = sport, FromScore = score, FromCharId = rec.CharId, FromEquipId = rec.EquipId,
						Sent = s.Now(), Expires = s.Now().AddDays(ChallengeDays),
					});
				}
				else if (option == "--last-week" && int.TryParse(value, out score))
				{
					int lastWeek = ServerState.WeekKey(s.Now().AddDays(-7));
					foreach (Account a in s.Accounts.Values)
					{
						a.LastWeekKey = lastWeek;
						a.LastWeekScore = a == user ? score : a.TotalWeeklyBest;
					}
				}
				else return false;
				return true;
			}
		}
	}
}
