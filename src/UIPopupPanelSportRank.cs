using UnityEngine;

/// <summary>
/// One sport's ranking popup, opened from the rank button of a sport in the sport list.
/// </summary>
public class UIPopupPanelSportRank : UIPopupPanel
{
	public UISprite spriteSportIcon;
	public UILabel labelSportName;
	public UILabel labelRank;
	public UILabel labelScore;

	private CommonDefine.Game m_game = CommonDefine.Game.None;

	/// <summary>
	/// The sport to show the next time the popup comes in.
	/// </summary>
	public void SetNextViewSport(CommonDefine.Game game)
	{
		m_game = game;
	}

	protected override void OnIn(bool isFirstCall)
	{
		spriteSportIcon.spriteName = CommonSpriteName.GetSportSmallIcon(m_game);
		labelSportName.text = Localization.instance.Get(m_game.ToString());
		labelRank.text = Localization.instance.Get("Rank", RankManager.Instance.GetMySportRank(m_game));
		labelScore.text = Localization.instance.Get("Number", Mathf.Max(0, (int)AccountManager.Instance.GetSportWeeklyBestScore(m_game)));
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}
}
