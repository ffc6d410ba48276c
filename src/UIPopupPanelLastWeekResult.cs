/*
 * Popup that shows the fixed last-week rank rewards for ranks 1 to 3 each time it opens. OnIn
 * calls RewardInfo on every show. RewardInfo reads each rank's reward type and amount from
 * CommonDefine.ContentsDefine and writes an icon and a label for each rank.
 */
using UnityEngine;

public class UIPopupPanelLastWeekResult : UIPopupPanel
{
    //  Properties ----------------------------
    public UILabel   labelRank;
    public UILabel   labelEventCount;
    public UILabel   labelMyReward;

	// 랭크 리워드.
    public UILabel	 labelRankReward1;
    public UILabel	 labelRankReward2;
    public UILabel	 labelRankReward3;
	
    public UISprite	 spriteRewardType1;
    public UISprite	 spriteRewardType2;
    public UISprite	 spriteRewardType3;

	// 이벤트 리워드.
    public UILabel	 labelEventRank1;
    public UILabel	 labelEventRank2;
    public UILabel	 labelEventRank3;

	public UILabel	 labelEventReward1;
    public UILabel	 labelEventReward2;
    public UILabel	 labelEventReward3;
	
    public UISprite	 spriteEventRewardType1;
    public UISprite	 spriteEventRewardType2;
    public UISprite	 spriteEventRewardType3;

    //  Protected Functions -------------------
    protected override void OnIn(bool isFirstCall)
    {
        // Runs on every show, not only the first, so the labels are refilled each time.
        RewardInfo();
    }
    
    //  Private Functions ---------------------
    private void RewardInfo()
    {
		// 랭크 리워드 정보 출력.
        CommonDefine.GiftItemID rewardType1 = CommonDefine.ContentsDefine.LastWeeklyRankRewardType_Rank1;
        // Ranks 2 and 3 take their reward type from their own settings, so each shows
        // its own item type and icon.
        CommonDefine.GiftItemID rewardType2 = CommonDefine.ContentsDefine.LastWeeklyRankRewardType_Rank2;
        CommonDefine.GiftItemID rewardType3 = CommonDefine.ContentsDefine.LastWeeklyRankRewardType_Rank3;
        
        // The reward type is passed as an argument to the GiftItem_{0} entry rather than built
        // into the key.
        string localRewardType1 = Localization.instance.Get("GiftItem_{0}", rewardType1);
        string localRewardType2 = Localization.instance.Get("GiftItem_{0}", rewardType2);
        string localRewardType3 = Localization.instance.Get("GiftItem_{0}", rewardType3);

        // Icons come from CommonSpriteName by reward type, so ranks with the same type share an
        // icon.
        spriteRewardType1.spriteName = CommonSpriteName.GetGiftIcon(rewardType1);
        spriteRewardType2.spriteName = CommonSpriteName.GetGiftIcon(rewardType2);
        spriteRewardType3.spriteName = CommonSpriteName.GetGiftIcon(rewardType3);
        
        // n0 adds group separators and drops decimals, and the item name follows with no space.
        // Under an en-US culture, 15000 reads 15,000 followed directly by the name.
        labelRankReward1.text = string.Format("{0:n0}{1}", CommonDefine.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank1, localRewardType1);
        labelRankReward2.text = string.Format("{0:n0}{1}", CommonDefine.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank2, localRewardType2);
        labelRankReward3.text = string.Format("{0:n0}{1}", CommonDefine.ContentsDefine.i32LastWeeklyRankRewardAmount_Rank3, localRewardType3);
    }
}
