/*
 * Shows total and per-game rank and score, where a negative score means there is none. In that
 * case the score label is hidden and its placeholder object is shown instead, while ranks and the
 * game name are set either way.
 */
using UnityEngine;

public class CharacterReadyScore : MonoBehaviourObject {

	// 랭킹 & 스코어
	public UILabel labelTotalRank;
	public UILabel labelTotalScore;
	public GameObject noTotalScore;

	// 월드 랭킹 & 월드 스코어
	public UILabel labelGameName;
	public UILabel labelGameRnak;
	public UILabel labelGameScore;
	public GameObject noGameScore;


	public void Play(CommonDefine.Game game,int gameRank,int gameScore,int totalRank,int totalScore)
	{
		// Zero counts as a real score; only values below zero switch to the placeholder.
		bool isActiveTotal = (totalScore >= 0);
		bool isActiveGame = (gameScore >= 0);

		// 스코어 활성화
		labelTotalScore.gameObject.SetActive(isActiveTotal);
		labelGameScore.gameObject.SetActive(isActiveGame);

		// 스코어가 없을 경우 활성화
		noTotalScore.SetActive(!isActiveTotal);
		noGameScore.SetActive(!isActiveGame);

		// 랭킹
		labelTotalRank.text = Localization.instance.Get("Rank",totalRank);
		labelGameRnak.text = Localization.instance.Get("Rank",gameRank);

		// 월드 명칭 
		labelGameName.text = Localization.instance.Get(game.ToString());

		// score는 정상작동 중일 때만 표기
		if (isActiveTotal)
		{
			labelTotalScore.text = Localization.instance.Get("Number",totalScore);
		}
		
		if (isActiveGame)
		{
			labelGameScore.text = Localization.instance.Get("Number",gameScore);
		}
	}
}
