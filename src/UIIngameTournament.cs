using UnityEngine;

/// <summary>
/// The in-game display of a tournament match: score, remaining time, fever gauge and max-fever
/// guide, read from the running game system each frame; the effect of the item just taken; and
/// the pause button (also the back key), which pauses the game while it is playing.
/// </summary>
public class UIIngameTournament : MonoBehaviour
{
	public UIIngameScore uiIngameScore;
	public UIIngameTime uiIngameTime;
	public UISlider feverGauge;
	public UIIngameFeverGuide uiIngameFeverGuide;
	public UIIngameSimpleInfo[] itemInfos;		// indexed by CommonDefine.ItemType
	public GameObject btnPause;

	void Awake()
	{
		UIEventListener.Get(btnPause).onClick += OnClickPause;
	}

	void Update()
	{
		GameSystemBase gameSystem = GameSystemBase.BaseInstance;
		if (gameSystem == null || gameSystem.CurrentGameState == GameBase.GameState.None)
		{
			return;
		}

		uiIngameScore.Play((int)gameSystem.GameScore);
		uiIngameTime.Play(gameSystem.RemainTime);
		feverGauge.sliderValue = gameSystem.FeverGauge;
		uiIngameFeverGuide.Play(gameSystem.IsMaxFever);

		if (InputHelper.IsPressedBackButton && UIPopupPanelManager.CurrentLevel == 0)
		{
			gameSystem.PauseGame();
		}
	}

	public void PlayItem(CommonDefine.ItemType itemType)
	{
		int index = (int)itemType;
		if (0 <= index && index < itemInfos.Length)
		{
			itemInfos[index].Play();
		}
	}

	void OnClickPause(GameObject go)
	{
		GameSystemBase.BaseInstance.PauseGame();
	}
}
