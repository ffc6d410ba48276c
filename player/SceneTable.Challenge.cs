using UnityEngine;

/// <summary>
/// The main menu's friend challenge and last week's rank popups: the rank panel's challenge
/// buttons (cloned from an inactive button with a label), the challenge result popup with its
/// win, draw and lose blocks, and last week's ranking with its row and page button templates.
/// The engine fills the rest of the inspector fields.
/// </summary>
public static partial class SceneTable
{
	static void ChallengePopups(Mainmenu menu)
	{
		UIPopupPanelRank rank = menu.uiPopupPanelRank;
		GameObject challengeList = Child("challengeList", rank.transform, Vector3.zero);
		rank.challengeOriginObject = Child("challengeOriginObject", challengeList.transform, Vector3.zero);
		rank.challengeOriginObject.AddComponent<UILabel>();
		rank.challengeOriginObject.SetActive(false);

		UIPopupPanelChallengeMainMenuResult result = Root<UIPopupPanelChallengeMainMenuResult>("uiPopupPanelChallengeMainMenuResult");
		result.uiPopupPanelRank = rank;
		result.InfoWin = ChallengeResult(result, "InfoWin", ChallengeResultInfo.ResultType.Win);
		result.InfoDraw = ChallengeResult(result, "InfoDraw", ChallengeResultInfo.ResultType.Draw);
		result.InfoLose = ChallengeResult(result, "InfoLose", ChallengeResultInfo.ResultType.Lose);
		rank.uiPopupPanelChallengeMainMenuResult = result;

		UIPopupPanelLastWeekRank2 lastWeek = Root<UIPopupPanelLastWeekRank2>("uiPopupPanelLastWeekRank2");
		lastWeek.uiGrid = Child("uiGrid", lastWeek.transform, Vector3.zero).AddComponent<UIGrid>();
		lastWeek.lastWeekRankOriginalObject = Child("lastWeekRankOriginalObject", lastWeek.uiGrid.transform, Vector3.zero);
		lastWeek.lastWeekRankOriginalObject.AddComponent<LastWeekRankSlot>();
		lastWeek.lastWeekRankOriginalObject.SetActive(false);
		lastWeek.pageButtonObject = Child("pageButtonObject", lastWeek.uiGrid.transform, Vector3.zero);
		lastWeek.pageButtonObject.AddComponent<PageButton>();
		lastWeek.pageButtonObject.SetActive(false);
		// Its close button (and the back key) takes it out.
		Child("btnClose", lastWeek.transform, Vector3.zero).AddComponent<UIPopupPanelOutFromButton>().outPopupPanel = lastWeek;
		menu.uiPopupPanelLastWeekRank = lastWeek;
		menu.uiPopupPanelLastWeekRank2 = lastWeek;
	}

	static ChallengeResultInfo ChallengeResult(UIPopupPanelChallengeMainMenuResult popup, string name, ChallengeResultInfo.ResultType type)
	{
		ChallengeResultInfo info = Child(name, popup.transform, Vector3.zero).AddComponent<ChallengeResultInfo>();
		info.uiPopupPanelChallengeMainMenuResult = popup;
		info.resultType = type;
		return info;
	}
}
