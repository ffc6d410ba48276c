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
		public static readonly int[] LastWeekRankRewards = { 35000, 25000, 10000 };

		// In: ToUID, the friend to challenge. Unknown friend → NotExistsTargetUser. Out: v11 whether that friend takes challenges.
		static Dictionary<string, object> CheckReceiveChallengeOnOff(ServerState s, Params p, Account a)
		{
			Account target = s.GetAccount(p.Str("ToUID"));
			if (target == null || target == a) return Fail(eErrorCode.NotExistsTargetUser);
			Dictionary<string, object> r = Ok();
			r[K.IsReceiveChallenge] = target.ReceiveChallenge;
			return r;
		}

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
	}
}
