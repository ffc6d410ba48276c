using UnityEngine;

/// <summary>
/// One row of last week's ranking: rank, name, picture and weekly best score; ranks 1 to 3 show
/// their medal and the medal's reward.
/// </summary>
public class LastWeekRankSlot : MonoBehaviourObject
{
	public UILabel labelRank;
	public UILabel labelName;
	public UILabel labelScore;
	public UITexture texProfile;
	public UISprite spriteMedal;
	public UILabel labelReward;

	public void Play(CommonDefine.LastWeekRankInfo info)
	{
		labelRank.text = Localization.instance.Get("Rank", info.rank);
		labelName.text = GetName(info);
		labelScore.text = Localization.instance.Get("Number", Mathf.Max(0, info.lastWBScore));

		Texture profile = info.isProfile ? FacebookManager.Instance.GetProfileTexture(info.uid) : null;
		texProfile.enabled = (profile != null);
		texProfile.mainTexture = profile;

		// 1~3위는 메달과 보상
		int reward = GetMedalReward(info.rank);
		spriteMedal.gameObject.SetActive(reward > 0);
		spriteMedal.spriteName = CommonSpriteName.GetRankMedalIcon(Mathf.Max(0, info.rank));
		labelReward.text = reward > 0 ? Localization.instance.Get("Number", reward) : string.Empty;
	}

	/// <summary>
	/// The name the row was given, else the player's own or the game friend's.
	/// </summary>
	string GetName(CommonDefine.LastWeekRankInfo info)
	{
		if (!string.IsNullOrEmpty(info.name))
		{
			return info.name;
		}

		if (info.uid == AccountManager.Instance.LoginInfo.UID)
		{
			return AccountManager.Instance.LoginInfo.Name;
		}

		GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(info.uid);
		return friendInfo != null ? friendInfo.Name : string.Empty;
	}

	/// <summary>
	/// The reward the server gave for the rank's medal: gold, silver or bronze; 0 past rank 3.
	/// </summary>
	int GetMedalReward(int rank)
	{
		switch (rank)
		{
			case 1: return AccountManager.Instance.GetMedalGoldReward();
			case 2: return AccountManager.Instance.GetMedalSilverReward();
			case 3: return AccountManager.Instance.GetMedalBronzeReward();
		}
		return 0;
	}
}
