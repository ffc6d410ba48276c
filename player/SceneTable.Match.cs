using UnityEngine;

/// <summary>
/// The match scenes: Tennis (the main game, its game system, the opponent, the timing note, the
/// balls, target zones, item box, coins, balloon, the in-game display and the match popups) and
/// EndGame, the main menu the result popup goes back to. The engine fills the rest of the
/// inspector fields.
/// </summary>
public static partial class SceneTable
{
	// The court: the player hits at the near end (z below 0), the opponent stands at the far end.
	const float CourtX = 1003f, EnemyZ = 9f, NoteStartZ = -3f, NoteEndZ = -7f;

	static void BuildEndGame()
	{
		BuildMainmenu();
	}

	static void BuildTennis()
	{
		Popups();

		TennisGameSystem system = Root<TennisGameSystem>("TennisGameSystem");
		system.feverSystem = FeverLevels(system);

		TennisMainGame game = Root<TennisMainGame>("TennisMainGame");
		game.m_objEquipment = Child("m_objEquipment", game.transform, new Vector3(CourtX, 0f, NoteEndZ - 1f));

		// The balls the game serves, found by name at Awake.
		Transform balls = new GameObject("Balls").transform;
		for (int i = 0; i < 3; i++)
		{
			GameObject ball = Child("TennisBall" + i, balls, new Vector3(CourtX, 0f, 0f));
			ball.tag = "ball";
			ball.AddComponent<SphereCollider>().radius = 0.3f;
			ball.AddComponent<Rigidbody>().useGravity = false;
			ball.AddComponent<TennisBall>();
		}

		TennisEnemy enemy = Child("m_eplayer", game.transform, new Vector3(CourtX, 0f, EnemyZ)).AddComponent<TennisEnemy>();
		Animation enemyAnimation = enemy.gameObject.AddComponent<Animation>();
		foreach (string swing in new string[] { "tennis_e_forehand", "tennis_e_backhand" })
			enemyAnimation.AddClip(Clip(0.15f, "StartSwingAttack", 0.4f, "EndSwingAttack"), swing);
		game.m_eplayer = enemy;

		TennisNote note = Child("m_tennisnote", game.transform, Vector3.zero).AddComponent<TennisNote>();
		note.m_notestart = Child("m_notestart", note.transform, new Vector3(CourtX, 1f, NoteStartZ)).transform;
		note.m_noteend = Child("m_noteend", note.transform, new Vector3(CourtX, 1f, NoteEndZ)).transform;
		note.m_currentball = balls.GetChild(0).GetComponent<TennisBall>();
		game.m_tennisnote = note;

		// Four target zones across the far court, each with the flash shown when a shot lands in it.
		game.m_colider_score = new GameObject[4];
		game.m_colider_score_alarm = new GameObject[4];
		game.m_texTarget = new Texture[4];
		for (int i = 0; i < 4; i++)
		{
			Vector3 zone = new Vector3(CourtX - 4.5f + i * 3f, 0f, EnemyZ - 3f);
			game.m_colider_score[i] = Zone("m_colider_score" + i, game.transform, zone);
			game.m_colider_score_alarm[i] = Zone("m_colider_score_alarm" + i, game.transform, zone);
			game.m_colider_score_alarm[i].SetActive(false);
			game.m_texTarget[i] = new Texture2D(4, 4, TextureFormat.RGB24, false);
		}

		game.m_txtscore = Animated<TennisUIScoreCombo>("m_txtscore", game.transform);
		game.m_txtscore.feverAnimations = new string[] { "score_fever0", "score_fever1", "score_fever2", "score_fever3" };
		game.m_uiNiceL = NiceShot("m_uiNiceL", game.transform);
		game.m_uiNiceR = NiceShot("m_uiNiceR", game.transform);

		ItemManager itemManager = Child("itemManager", game.transform, Vector3.zero).AddComponent<ItemManager>();
		itemManager.gameSystemInstance = system;
		game.itemManager = itemManager;
		// The item box, coins and balloon hang over the middle of the court, where the balls fly high.
		TennisItemBox itemBox = Child("tennisItemBox", game.transform, new Vector3(CourtX, 2f, 0f)).AddComponent<TennisItemBox>();
		Trigger(itemBox.gameObject, 1.5f);
		itemBox.itemManager = itemManager;
		itemBox.gameObject.SetActive(false);
		itemManager.itemBox = itemBox;
		game.tennisItemBox = itemBox;

		game.ingameItemCoins = Child("ingameItemCoins", game.transform, Vector3.zero).AddComponent<IngameItemCoins>();
		for (int i = 0; i < 5; i++)
		{
			IngameItemCoin coin = Child("coin" + i, game.ingameItemCoins.transform, new Vector3(CourtX - 4f + i * 2f, 2f, -1f)).AddComponent<IngameItemCoin>();
			Trigger(coin.gameObject, 1f);
			coin.gameSystemInstance = system;
		}

		BalloonManager balloons = Child("BalloonManager", game.transform, Vector3.zero).AddComponent<BalloonManager>();
		TennisBallon balloon = Child("Balloon", balloons.transform, Vector3.zero).AddComponent<TennisBallon>();
		Trigger(balloon.gameObject, 1.5f);
		balloon.m_MainSys = game;
		balloon.gameObject.SetActive(false);
		balloons.Balloon = balloon;
		balloons.BalloonPositions = new Transform[3];
		for (int i = 0; i < 3; i++)
			balloons.BalloonPositions[i] = Child("BalloonPosition" + i, balloons.transform, new Vector3(CourtX - 3f + i * 3f, 2f, 1f)).transform;
		game.BalloonManager = balloons;

		game.tennisUI = Child("tennisUI", game.transform, Vector3.zero).AddComponent<TennisUI>();
		game.tennisUI.uiIngameTournament = IngameDisplay(game.tennisUI.transform);

		MatchPopups(game, system);

		Root<IngameBga>("IngameBga").gameSystemBase = system;

		Camera mainCamera = Root<Camera>("MainCamera");
		mainCamera.transform.position = new Vector3(CourtX, 4f, NoteEndZ - 5f);
		mainCamera.gameObject.AddComponent<ColorCorrectionCurves>();
		FeverCameraColorCorrection feverColor = Root<FeverCameraColorCorrection>("FeverCameraColorCorrection");
		feverColor.m_MainCamera = mainCamera;
		feverColor.m_GameSystemBase = system;
		feverColor.m_LerpTime = 0.5f;
		feverColor.m_FeverGauge = new FeverCameraColorCorrection.FeverGauge();
		feverColor.m_FeverGauge.m_FeverGauge0 = new FeverCameraColorCorrection.FeverColor();
		feverColor.m_FeverGauge.m_FeverGauge1 = new FeverCameraColorCorrection.FeverColor();
		feverColor.m_FeverGauge.m_FeverGauge2 = new FeverCameraColorCorrection.FeverColor();
		feverColor.m_FeverGauge.m_FeverGauge3 = new FeverCameraColorCorrection.FeverColor();
	}

	/// <summary>
	/// Four fever levels: the gauge fills 10 a good hit, level 1 at 30, 2 at 60 and max fever at
	/// 100; it drains faster at each level, and max fever doubles the score.
	/// </summary>
	static FeverSystem FeverLevels(GameSystemBase system)
	{
		FeverSystem fever = Child("feverSystem", system.transform, Vector3.zero).AddComponent<FeverSystem>();
		fever.oneAddPoint = new float[] { 10f, 10f, 10f, 10f };
		fever.feverTerm = new float[] { 0f, 30f, 60f, 100f };
		fever.decreaseGaugeInSecond = new float[] { 2f, 3f, 4f, 10f };
		fever.feverBonusScore = new float[] { 1f, 1.2f, 1.5f, 2f };
		return fever;
	}

	/// <summary>
	/// The pause, ready, finish, tutorial, final fever, final chance, extra time and result popups.
	/// </summary>
	static void MatchPopups(GameBase game, GameSystemBase system)
	{
		game.uiPopupPanelPause = Child("uiPopupPanelPause", game.transform, Vector3.zero).AddComponent<UIPopupPanelPause>();
		game.uiPopupPanelChallengeStart = AutoOut<UIPopupPanelChallengeStart>("uiPopupPanelChallengeStart", game.transform, 1.5f);
		game.uiPopupPanelReadyGo = AutoOut<UIPopupPanel>("uiPopupPanelReadyGo", game.transform, 1.5f);
		game.uiPopupPanelFinish = AutoOut<UIPopupPanel>("uiPopupPanelFinish", game.transform, 1f);
		game.uiPopupPanelFinalFever = AutoOut<UIPopupPanel>("uiPopupPanelFinalFever", game.transform, 1f);
		game.uiPopupPanelTimeAdd = AutoOut<UIIngameLastTimeUp>("uiPopupPanelTimeAdd", game.transform, 1f);
		game.uiPopupPanelFinalChance = Child("uiPopupPanelFinalChance", game.transform, Vector3.zero).AddComponent<UIPopupPanelFinalChance>();
		game.uiPopupPanelTournamentResult = Child("uiPopupPanelTournamentResult", game.transform, Vector3.zero).AddComponent<UIPopupPanelTournamentResult>();
		UIPopupPanelChallengeResult challengeResult = Child("uiPopupPanelChallengeResult", game.transform, Vector3.zero).AddComponent<UIPopupPanelChallengeResult>();
		challengeResult.gameSystemBase = system;
		challengeResult.newRecordAudioClip = new AudioClip[] { Clip(), Clip() };
		game.uiPopupPanelChallengeResult = challengeResult;

		// The tutorial: its clip opens the first page, turns to the next every 2 seconds and closes
		// the popup after the last.
		UIPopupPanel tutorial = AutoOut<UIPopupPanel>("uiPopupTutorial", game.transform, 0f);
		UIGameTutorial pages = tutorial.gameObject.AddComponent<UIGameTutorial>();
		pages.tutorialPanels = new UIGameTutorial.TutorialPanel[2];
		for (int i = 0; i < pages.tutorialPanels.Length; i++)
		{
			pages.tutorialPanels[i] = new UIGameTutorial.TutorialPanel();
			pages.tutorialPanels[i].uiPanelObject = Child("tutorialPage" + i, tutorial.transform, Vector3.zero);
			pages.tutorialPanels[i].uiPanelObject.SetActive(false);
		}
		pages.eventReceiver = tutorial.gameObject;
		pages.callWhenFinished = "OnClick";
		tutorial.animation.AddClip(Clip(0.01f, "Play", 2f, "AnimationFinished", 4f, "AnimationFinished"), tutorial.inAnimationName);
		game.uiPopupTutorials = new UIPopupPanel[] { tutorial };
	}

	/// <summary>
	/// The in-game display: score, time (with its countdown animation), fever gauge, max-fever guide,
	/// one effect for each item kind and the pause button.
	/// </summary>
	static UIIngameTournament IngameDisplay(Transform parent)
	{
		UIIngameTournament display = Child("uiIngameTournament", parent, Vector3.zero).AddComponent<UIIngameTournament>();
		display.uiIngameScore = Child("uiIngameScore", display.transform, Vector3.zero).AddComponent<UIIngameScore>();
		display.uiIngameScore.scoreLabels = new UILabel[] { Child("scoreLabel", display.uiIngameScore.transform, Vector3.zero).AddComponent<UILabel>() };
		display.uiIngameTime = Animated<UIIngameTime>("uiIngameTime", display.transform);
		display.uiIngameTime.timeLabels = new UILabel[] { Child("timeLabel", display.uiIngameTime.transform, Vector3.zero).AddComponent<UILabel>() };
		display.itemInfos = new UIIngameSimpleInfo[(int)CommonDefine.ItemType.ChristmasEventItem + 1];
		for (int i = 0; i < display.itemInfos.Length; i++)
		{
			display.itemInfos[i] = Animated<UIIngameSimpleInfo>("itemInfo" + (CommonDefine.ItemType)i, display.transform);
			display.itemInfos[i].gameObject.SetActive(false);
		}
		return display;
	}

	static void Trigger(GameObject go, float radius)
	{
		SphereCollider trigger = go.AddComponent<SphereCollider>();
		trigger.radius = radius;
		trigger.isTrigger = true;
	}

	static GameObject Zone(string name, Transform parent, Vector3 position)
	{
		GameObject zone = Child(name, parent, position);
		zone.transform.localScale = new Vector3(3f, 1f, 4f);
		zone.AddComponent<MeshRenderer>();
		return zone;
	}

	static TennisUINiceShot NiceShot(string name, Transform parent)
	{
		TennisUINiceShot nice = Animated<TennisUINiceShot>(name, parent);
		nice.niceShot = new GameObject[4];
		nice.niceText = new UILabel[4];
		for (int i = 0; i < 4; i++)
		{
			nice.niceShot[i] = Child("niceShot" + i, nice.transform, Vector3.zero);
			nice.niceText[i] = nice.niceShot[i].AddComponent<UILabel>();
		}
		return nice;
	}

	static T Animated<T>(string name, Transform parent) where T : Component
	{
		GameObject go = Child(name, parent, Vector3.zero);
		go.AddComponent<Animation>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A popup that closes itself: its in clip ends with a click on its own out button.
	/// </summary>
	static T AutoOut<T>(string name, Transform parent, float seconds) where T : UIPopupPanel
	{
		T panel = Animated<T>(name, parent);
		panel.inAnimationName = name + "_in";
		if (seconds > 0f)
			panel.animation.AddClip(Clip(seconds, "OnClick"), panel.inAnimationName);
		UIPopupPanelOutFromButton outButton = panel.gameObject.AddComponent<UIPopupPanelOutFromButton>();
		outButton.outPopupPanel = panel;
		outButton.outSubPopupPanel = new UIPopupPanel[0];
		outButton.delayTime = 0.01f;
		return panel;
	}

	/// <summary>
	/// A clip of events: time, method name, time, method name...
	/// </summary>
	static AnimationClip Clip(params object[] events)
	{
		AnimationClip clip = new AnimationClip();
		for (int i = 0; i < events.Length; i += 2)
			clip.AddEvent(new AnimationEvent { time = (float)events[i], functionName = (string)events[i + 1] });
		return clip;
	}
}
