using UnityEngine;

/// <summary>
/// The result of a tournament match (GameBase's uiPopupPanelTournamentResult): the score that was
/// sent, its score bonus, the sport's best score with the new-record mark, the rewards and the rank
/// climb. OK goes on to the menu, Restart to the ready screen of the same sport.
/// </summary>
public class UIPopupPanelTournamentResult : UIPopupPanel
{
	public UILabel labelScore;
	public UILabel labelScoreBonus;
	public UILabel labelBestScore;
	public UILabel labelRankUp;
	public GameObject newRecordObject;
	public TournamentResultRewardGameMoney resultRewardGameMoney;
	public TournamentResultRewardExp resultRewardExp;
	public GameObject btnOk;
	public GameObject btnRestart;

	private void Awake()
	{
		UIEventListener.Get(btnOk).onClick += OnClickFunction;
		UIEventListener.Get(btnRestart).onClick += OnClickFunction;
	}

	protected override void OnIn(bool isFirstCall)
	{
		CommonDefine.Game game = GameData.Instance.CurrentGame;
		// The bonus is shown in tenths of a percent, rounded down as the challenge result does.
		int bonus = Mathf.FloorToInt(GameData.Instance.LastGameScoreBonus * 1000f + 0.1f);

		labelScore.text = Localization.instance.Get("Number", Mathf.Max(0f, GameData.Instance.LastGameScore));
		labelScoreBonus.text = Localization.instance.Get("CharacterReady_ScoreBonusName", bonus * 0.1f);
		labelBestScore.text = Localization.instance.Get("Number", AccountManager.Instance.GetSportBestScore(game));
		labelRankUp.text = Localization.instance.Get("Number", RankManager.Instance.LastUpdateSportRankUp);
		newRecordObject.SetActive(AccountManager.Instance.IsLastGameSportBestScoreNewRecord(game));

		GameCharacter gameCharacter = GameCharacterManager.Instance.GetCurrentGameCharacter();
		Equipment gameEquipment = EquipmentManager.Instance.GetCurrentGameEquipment();
		int characterId = gameCharacter == null ? -1 : gameCharacter.CharacterID;
		int equipId = gameEquipment == null ? -1 : gameEquipment.EquipmentID;

		resultRewardGameMoney.Play(GameData.Instance.LastGameMoney, characterId, equipId, IsCurrentItem(CommonDefine.SuperItemType.Normal_CoinBonus, CommonDefine.SuperItemType.Upgrade_CoinBonus, CommonDefine.SuperItemType.Unique_CoinBonus));
		resultRewardExp.Play(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.LoginInfo.Exp01, characterId, equipId, IsCurrentItem(CommonDefine.SuperItemType.Normal_Exp, CommonDefine.SuperItemType.Unique_Exp));
	}

	private bool IsCurrentItem(params CommonDefine.SuperItemType[] items)
	{
		foreach (CommonDefine.SuperItemType item in items)
		{
			if (SuperItemManager.Instance.IsCurrentItem(item))
				return true;
		}
		return false;
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnRestart)
		{
			Mainmenu.NextMenuType = Mainmenu.MenuType.Character;
		}

		Out();
		SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.EndGame);
	}
}
