// Stand-in for the game's server: the social endpoints (mailbox, coupon, the friends' switches, brag, invites). Plain stand-in: an in-memory account per UID; not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaRio;
using K = DaltaRio.PacketKey;

namespace GameServer
{
	/// <summary>A gift waiting in an account's mailbox. FromUid is empty for the operator's gifts.</summary>
	public class Gift
	{
		public int Id, Item, Amount;
		public string FromUid = string.Empty, Reward = string.Empty;
		public bool Expiring;
		public DateTime Expires;
	}

	public static partial class Endpoints
	{
		// GiftItemID values (CommonDefine.GiftItemID).
		public const int GiftStamina = 1, GiftGameMoney = 2, GiftCash = 3, GiftPoint = 4;
		public const int GiftDays = 7, BoastGiftPoint = ContentsDefine.GiftPoint_Boast, InviteLimit = 30;
		/// <summary>The coupon codes the stand-in knows, each paying its gift into the mailbox once per account.</summary>
		public static readonly Dictionary<string, int[]> Coupons = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase)
		{
			["WELCOME2014"] = new[] { GiftCash, 5 },
		};

		static int s_nextGiftId = 1;

		/// <summary>
		/// An account's mailbox. A new account starts with four gifts: 1000 game money and 5 cash from the
		/// operator (the cash for 7 days), 1 stamina from the first stand-in friend, 10 gift points from the second.
		/// </summary>
		public static List<Gift> GiftsOf(ServerState s, Account a)
		{
			if (a.Gifts == null)
			{
				a.Gifts = new List<Gift>();
				AddGift(s, a, string.Empty, "Welcome", GiftGameMoney, 1000, false);
				AddGift(s, a, string.Empty, "Welcome", GiftCash, 5, true);
				List<string> friends = a.Friends.ToList();
				if (friends.Count > 0) AddGift(s, a, friends[0], string.Empty, GiftStamina, 1, false);
				if (friends.Count > 1) AddGift(s, a, friends[1], string.Empty, GiftPoint, 10, false);
			}
			a.Gifts.RemoveAll(g => g.Expiring && g.Expires <= s.Now());
			return a.Gifts;
		}

		public static Gift AddGift(ServerState s, Account a, string fromUid, string reward, int item, int amount, bool expiring)
		{
			Gift g = new Gift { Id = s_nextGiftId++, FromUid = fromUid ?? string.Empty, Reward = reward ?? string.Empty, Item = item, Amount = amount, Expiring = expiring, Expires = s.Now().AddDays(GiftDays) };
			if (a.Gifts == null) GiftsOf(s, a);
			a.Gifts.Add(g);
			return g;
		}

		/// <summary>The mailbox as the client reads it (x07): a53 id, a54 sender UID, a55 reward text, a56 item, a57 amount, a58 expiring (1) or kept (0), a59 seconds left.</summary>
		public static List<object> GiftList(ServerState s, Account a)
		{
			DateTime now = s.Now();
			return GiftsOf(s, a).Select(g => (object)new Dictionary<string, object>
			{
				[K.MailID] = g.Id, [K.FromUID] = g.FromUid, [K.MailRewardType] = g.Reward, [K.ItemID] = g.Item, [K.Amount] = g.Amount,
				[K.DeleteType] = g.Expiring ? 1 : 0, [K.RemainDeleteTime] = Math.Max(0, (int)(g.Expires - now).TotalSeconds),
			}).ToList();
		}

		// Out: x07, the mailbox.
		static Dictionary<string, object> GiftBoxList(ServerState s, Params p, Account a)
		{
			Dictionary<string, object> r = Ok();
			r[K.ArrGift] = GiftList(s, a);
			return r;
		}

		// In: a53. Adds the gift to the account and takes it out of the mailbox. Not held → Mail_NotExists;
		// a stamina gift while stamina is full → Mail_DeviatePermissibleRange_ReceiveStamina (202).
		// Out: ReceiveGift { a53, a56, a57 }, a07, a74, a75, a76.
		static Dictionary<string, object> ReceiveGift(ServerState s, Params p, Account a)
		{
			int id;
			if (!p.Int(K.MailID, out id)) return Fail(eErrorCode.Unknow);
			Gift g = GiftsOf(s, a).FirstOrDefault(x => x.Id == id);
			if (g == null) return Fail(eErrorCode.Mail_NotExists);
			switch (g.Item)
			{
				case GiftStamina:
					if (a.Stamina >= a.MaxStamina) return Fail(eErrorCode.Mail_DeviatePermissibleRange_ReceiveStamina);
					a.Stamina += g.Amount;
					break;
				case GiftGameMoney: a.GameMoney += g.Amount; break;
				case GiftCash: a.Cash += g.Amount; break;
				case GiftPoint: a.GiftPoint += g.Amount; break;
				default: return Fail(eErrorCode.Mail_NotExistsConsumeAttribute);
			}
			a.Gifts.Remove(g);
			Dictionary<string, object> r = Ok();
			r["ReceiveGift"] = new Dictionary<string, object> { [K.MailID] = g.Id, [K.ItemID] = g.Item, [K.Amount] = g.Amount };
			r[K.Stamina] = a.Stamina;
			r[K.RemainGameMoney] = a.GameMoney;
			r[K.RemainCash] = a.Cash;
			r[K.RemainGiftPoint] = a.GiftPoint;
			return r;
		}

		// In: couponcode. A known code puts its gift in the mailbox, once per account; unknown or used → NotExistsProduct.
		static Dictionary<string, object> UseCoupon(ServerState s, Params p, Account a)
		{
			string code = p.Str("couponcode");
			if (string.IsNullOrEmpty(code)) return Fail(eErrorCode.Unknow);
			int[] gift;
			if (!Coupons.TryGetValue(code, out gift) || a.UsedCoupons.Contains(code)) return Fail(eErrorCode.NotExistsProduct);
			a.UsedCoupons.Add(code);
			AddGift(s, a, string.Empty, "Coupon", gift[0], gift[1], false);
			return Ok();
		}

		/// <summary>A friend of the account that has an account here, else null.</summary>
		static Account FriendOf(ServerState s, Account a, string uid)
		{
			return string.IsNullOrEmpty(uid) || uid == a.Uid || !a.Friends.Contains(uid) ? null : s.GetAccount(uid);
		}

		// In: ToUID. Out: v04 whether that friend receives stamina (and so brags and gifts).
		static Dictionary<string, object> CheckReceiveStaminaOnOff(ServerState s, Params p, Account a)
		{
			Account f = FriendOf(s, a, p.Str("ToUID"));
			if (f == null) return Fail(eErrorCode.NotExistsTargetUser);
			Dictionary<string, object> r = Ok();
			r[K.IsReceiveStamina] = f.ReceiveStamina;
			return r;
		}

		// In: ToUID. Out: v11 whether that friend receives challenges.
		static Dictionary<string, object> CheckReceiveChallengeOnOff(ServerState s, Params p, Account a)
		{
			Account f = FriendOf(s, a, p.Str("ToUID"));
			if (f == null) return Fail(eErrorCode.NotExistsTargetUser);
			Dictionary<string, object> r = Ok();
			r[K.IsReceiveChallenge] = f.ReceiveChallenge;
			return r;
		}

		// In: ToUID, the friend bragged to. Pays 6 gift points, up to 5 brags a day
		// (then GameMessageCountLimit). Not a friend → NotExistsTargetUser. Out: a76 gift points.
		static Dictionary<string, object> BoastToFriend(ServerState s, Params p, Account a)
		{
			Account f = FriendOf(s, a, p.Str("ToUID"));
			if (f == null) return Fail(eErrorCode.NotExistsTargetUser);
			if (!CountToday(s, a, "boast")) return Fail(eErrorCode.GameMessageCountLimit);
			a.BoastedTo.Add(f.Uid);
			a.GiftPoint += BoastGiftPoint;
			Dictionary<string, object> r = Ok();
			r[K.RemainGiftPoint] = a.GiftPoint;
			return r;
		}

		// In: ToUID, the friends invited (Facebook friends who don't play yet). Adds them to the account's invited total, up to
		// 30 a day (past it FriendInviteCountLimit, and none of them counts). Out: a26, the invited total.
		static Dictionary<string, object> InviteFriend(ServerState s, Params p, Account a)
		{
			List<string> uids = p.Strs("ToUID");
			if (uids == null || uids.Count == 0 || uids.Any(string.IsNullOrEmpty)) return Fail(eErrorCode.Unknow);
			if (!CountToday(s, a, "invite", InviteLimit, uids.Count)) return Fail(eErrorCode.FriendInviteCountLimit);
			a.InvitedFriendCount += uids.Count;
			Dictionary<string, object> r = Ok();
			r[K.InvitedFriendTotalCount] = a.InvitedFriendCount;
			return r;
		}

		/// <summary>Counts n more of a kind today; false (and nothing counted) when that would pass the day's limit.</summary>
		static bool CountToday(ServerState s, Account a, string kind, int limit = 5, int n = 1)
		{
			string key = kind + ":" + s.Now().Date.ToString("yyyyMMdd");
			int count;
			a.DailyCounts.TryGetValue(key, out count);
			if (count + n > limit) return false;
			a.DailyCounts[key] = count + n;
			return true;
		}
	}
}
