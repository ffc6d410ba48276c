using UnityEngine;

/// <summary>
/// The daily attendance popup of the first login of a day: a label a day with the reward the
/// server's service data gives for it (type and amount), today's day (the attendance count the
/// login sent, from 1) marked.
/// </summary>
public class UIPopupPanelDailyReward : UIPopupPanel
{
	public UILabel[] labelRewards;
	public GameObject[] objTodays;

	protected override void OnIn(bool isFirstCall)
	{
		for (int i = 0; i < labelRewards.Length; i++)
		{
			AccountData.DailyRewardInfo info = AccountManager.Instance.GetDailyRewardInfo(i);
			labelRewards[i].text = Localization.instance.Get("DailyReward_" + info.rewardType.ToString(), info.amount);
			objTodays[i].SetActive(i == AccountManager.Instance.DailyRewardAttendanceCnt - 1);
		}
	}
}
