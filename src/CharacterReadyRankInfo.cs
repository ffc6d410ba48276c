/*
 * Fills the sport and total rank and score labels from the given values, using the localized game
 * name in the sport rank text; negative scores display as zero.
 */
using UnityEngine;

public class CharacterReadyRankInfo : MonoBehaviourObject
{
	// 랭킹 정보	
	public UILabel labelSportRank;
	public UILabel labelSportScore;
	public UILabel labelTotalRank;
	public UILabel labelTotalScore;


	public void Play(CommonDefine.Game game,int sportRank,int sportScore,int totalRank,int totalScore)
	{
		// The enum name serves as the localization key for the game's display name.
		string gameName = Localization.instance.Get(game.ToString());

		labelSportRank.text = Localization.instance.Get("CharacterReady_SportRank",gameName,sportRank);
		labelSportScore.text = Localization.instance.Get("Number",Mathf.Max(0,sportScore));
		labelTotalRank.text = Localization.instance.Get("CharacterReady_TotalRank",totalRank);
		labelTotalScore.text = Localization.instance.Get("Number",Mathf.Max(0,totalScore));
	}
}
