using UnityEngine;

/// <summary>
/// The Boxing, ShortTrack and ClayShooting scenes: each game's main game and game system with what
/// they hold (opponents, skaters and their pools, the track, clay targets and their pool), the
/// in-game display and the match popups. The engine fills the rest of the inspector fields.
/// </summary>
public static partial class SceneTable
{
	static void BuildBoxing()
	{
		Popups();

		BoxingGameSystem system = Root<BoxingGameSystem>("BoxingGameSystem");
		system.feverSystem = FeverLevels(system);

		BoxingMainGame game = Root<BoxingMainGame>("BoxingMainGame");
		game.m_uicamera = GameObject.Find("UICamera").GetComponent<Camera>();
		game.m_gamecamera = Root<Camera>("MainCamera");
		game.m_gamecamera.transform.position = new Vector3(0f, 0.5f, -1f);

		// Nine opponents, their kind their index: 2 and 6 are women. They wait off stage (x > 1000)
		// until the game brings them on.
		game.m_mobs = new BoxingEnemy[9];
		for (int i = 0; i < game.m_mobs.Length; i++)
		{
			BoxingEnemy mob = Animated<BoxingEnemy>("mob" + i, game.transform);
			mob.m_kind = i;
			mob.m_iswoman = (i == 2 || i == 6) ? 1 : 0;
			mob.transform.position = new Vector3(10000f, 10000f, 0f);
			game.m_mobs[i] = mob;
		}

		game.m_txtscore = Animated<BoxingUIScoreCombo>("m_txtscore", game.transform);
		game.m_txtscore.feverAnimations = new string[] { "score_fever0", "score_fever1", "score_fever2", "score_fever3" };
		game.m_txtscore.scoreLabels = new UILabel[] { Child("labelPunchScore", game.m_txtscore.transform, Vector3.zero).AddComponent<UILabel>() };
		game.m_txtscore.comboLabels = new UILabel[] { Child("labelPunchCombo", game.m_txtscore.transform, Vector3.zero).AddComponent<UILabel>() };
		game.m_misspreventUI = Animated<Animation>("m_misspreventUI", game.transform).gameObject;
		game.m_gentlemanaUI = Animated<Animation>("m_gentlemanaUI", game.transform).gameObject;
		game.m_feverfocus = Child("m_feverfocus", game.transform, Vector3.zero);
		game.m_feverfocus.SetActive(false);
		// The slots of the clips BoxingMainGame and BoxingEnemy play by number (SoundTable names some).
		game.m_snd = new AudioClip[18];

		ItemManager itemManager = Child("itemManager", game.transform, Vector3.zero).AddComponent<ItemManager>();
		itemManager.gameSystemInstance = system;
		game.itemManager = itemManager;
		// The box hangs low in the ring: a knock-out while it shows opens it.
		BoxingItemBox itemBox = Child("boxingItemBox", game.transform, new Vector3(0f, 1.5f, 2f)).AddComponent<BoxingItemBox>();
		itemBox.itemManager = itemManager;
		itemBox.gameObject.SetActive(false);
		itemManager.itemBox = itemBox;
		game.boxingItemBox = itemBox;

		game.ingameItemCoins = Child("ingameItemCoins", game.transform, Vector3.zero).AddComponent<IngameItemCoins>();
		game.m_coins = new IngameItemCoin[5];
		for (int i = 0; i < game.m_coins.Length; i++)
		{
			game.m_coins[i] = Child("coin" + i, game.ingameItemCoins.transform, new Vector3(-1f + i * 0.5f, 1f, 1.5f)).AddComponent<IngameItemCoin>();
			game.m_coins[i].gameSystemInstance = system;
		}

		game.balloonManager = Child("BalloonManager", game.transform, Vector3.zero).AddComponent<BalloonManager>();
		game.balloonBase = Child("Balloon", game.balloonManager.transform, Vector3.zero).AddComponent<BalloonBase>();
		game.balloonBase.gameObject.SetActive(false);
		game.balloonManager.Balloon = game.balloonBase;
		game.balloonManager.BalloonPositions = new Transform[] { Child("BalloonPosition", game.balloonManager.transform, new Vector3(0f, 2f, 2f)).transform };

		game.boxingUI = Child("boxingUI", game.transform, Vector3.zero).AddComponent<BoxingUI>();
		game.boxingUI.uiIngameTournament = IngameDisplay(game.boxingUI.transform);
		MatchPopups(game, system);
		Root<IngameBga>("IngameBga").gameSystemBase = system;
	}

	static void BuildShortTrack()
	{
		Popups();

		ShortTrackGameSystem system = Root<ShortTrackGameSystem>("ShortTrackGameSystem");
		system.feverSystem = FeverLevels(system);
		system.takeOutAudio = new AudioClip[2];

		ShortTrackPath path = Root<ShortTrackPath>("ShortTrackPath");
		path.height = 28.85f;
		path.radius = 8f;
		system.TrackPath = path;

		ShortTrackPlayer player = Root<ShortTrackPlayer>("ShortTrackPlayer");
		player.isPlayer = true;
		player.audioClip = new AudioClip[7];
		system.Player = player;

		// The pools: rivals, fever rivals, shadows, coins, one item box and one balloon.
		ShortTrackPool pool = Root<ShortTrackPool>("ShortTrackPool");
		pool.skaters = Skaters("skaters", pool.transform, 6, false);
		pool.skatersFever = Skaters("skatersFever", pool.transform, 3, true);
		pool.shadows = Child("shadows", pool.transform, Vector3.zero);
		for (int i = 0; i < 12; i++) Child("shadow" + i, pool.shadows.transform, Vector3.zero);
		ShortTrackItemManager itemManager = Root<ShortTrackItemManager>("ShortTrackItemManager");
		itemManager.gameSystemInstance = system;
		pool.coins = Hurdles("coins", pool.transform, 9, ShortTrackDefine.HurdleType.Coin, null);
		pool.itembox = Hurdles("itembox", pool.transform, 1, ShortTrackDefine.HurdleType.ItemBox, itemManager);
		pool.balloon = Hurdles("balloon", pool.transform, 1, ShortTrackDefine.HurdleType.Balloon, null);
		itemManager.hurdle = pool.itembox.GetComponentInChildren<ShortTrackHurdle>();
		system.ObjectPool = pool;

		ShortTrackManager manager = Root<ShortTrackManager>("ShortTrackManager");
		manager.friend = Skater<ShortTrackFriend>("friend", manager.transform);
		manager.friend.isFriend = true;
		// The friend skates ahead of the player.
		manager.friend.target = player;
		system.TrackManager = manager;

		ShortTrackCamera camera = Root<ShortTrackCamera>("MainCamera");
		camera.gameObject.AddComponent<Camera>();
		camera.introPath = Child("introPath", null, Vector3.zero).AddComponent<ShortTrackIntroPath>();
		camera.introPath.m_introPoints = new Transform[3];
		for (int i = 0; i < 3; i++)
			camera.introPath.m_introPoints[i] = Child("introPoint" + i, camera.introPath.transform, new Vector3(-20f + i * 10f, 12f - i * 4f, -20f)).transform;
		system.CameraMain = camera;

		ShortTrackMainGame game = Root<ShortTrackMainGame>("ShortTrackMainGame");
		game.itemManager = itemManager;
		game.shortTrackUI = Child("shortTrackUI", game.transform, Vector3.zero).AddComponent<ShortTrackUI>();
		game.shortTrackUI.uiIngameTournament = IngameDisplay(game.shortTrackUI.transform);
		ShortTrackTouchGuide guide = Child("touchGuide", game.shortTrackUI.transform, Vector3.zero).AddComponent<ShortTrackTouchGuide>();
		guide.left = Animated<Animation>("left", guide.transform).gameObject;
		guide.right = Animated<Animation>("right", guide.transform).gameObject;
		guide.audioClip = new AudioClip[2];
		game.shortTrackUI.touchGuide = guide;
		MatchPopups(game, system);
		Root<IngameBga>("IngameBga").gameSystemBase = system;
	}

	static void BuildClayShooting()
	{
		Popups();

		ClayGameSystem system = Root<ClayGameSystem>("ClayGameSystem");
		system.feverSystem = FeverLevels(system);
		// Three difficulties, from 0, 20 and 40 seconds on. Each clay of a round rolls its kind: a
		// plain clay, else (past the plain chance) a double clay, else a balloon while the rest is
		// within the balloon chance, else a bomb.
		system.difficultyTimes = new float[] { 0f, 20f, 40f };
		system.targetMaxCount = new int[] { 2, 3, 4 };
		system.nextRoundDelayMin = new float[] { 1.5f, 1.2f, 1f };
		system.nextRoundDelayMax = new float[] { 2.5f, 2f, 1.6f };
		system.defaultTargetChance = new float[] { 0.6f, 0.55f, 0.5f };
		system.doubleTargetChance = new float[] { 0.2f, 0.2f, 0.2f };
		system.bombTargetChance = new float[] { 0.15f, 0.2f, 0.25f };
		system.ballonTargetChance = new float[] { 0.25f, 0.25f, 0.25f };
		system.endPositionSize01 = new float[] { 0.6f, 0.8f, 1f };
		system.collisionIgnore = Animated<Animation>("collisionIgnore", system.transform).gameObject;

		Camera gameCamera = Root<Camera>("MainCamera");
		gameCamera.gameObject.AddComponent<ClayCamera>();
		// The background changes with each fever level: one effect and one clip a level.
		ClayBackGround background = Animated<ClayBackGround>("ClayBackGround", null);
		background.animations = new string[] { "fever0", "fever1", "fever2", "fever3" };
		background.effects = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			background.effects[i] = Child("effect" + i, background.transform, Vector3.zero);
			background.effects[i].SetActive(i == 0);
		}

		ClayFire fire = Root<ClayFire>("ClayFire");
		fire.gameCamera = gameCamera;
		fire.uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
		fire.CloudMove = new GameObject[3];
		for (int i = 0; i < 3; i++) fire.CloudMove[i] = Child("cloud" + i, null, new Vector3(0f, 20f, 100f));

		ItemManager itemManager = Root<ItemManager>("ItemManager");
		itemManager.gameSystemInstance = system;

		// The targets in ClayDefine.TargetType order.
		ClayObjectPool pool = Root<ClayObjectPool>("ClayObjectPool");
		pool.targetObjects = new GameObject[(int)ClayDefine.TargetType.type_count];
		for (int t = 0; t < pool.targetObjects.Length; t++)
		{
			pool.targetObjects[t] = Child(((ClayDefine.TargetType)t).ToString(), pool.transform, Vector3.zero);
			// One item box clay (it carries the item box) and one fever UFO; four of the others.
			int count = (t == (int)ClayDefine.TargetType.Item || t == (int)ClayDefine.TargetType.MaxFever) ? 1 : 4;
			for (int i = 0; i < count; i++)
			{
				ClayTarget target = Child("target" + i, pool.targetObjects[t].transform, Vector3.zero).AddComponent<ClayTarget>();
				target.targetType = (ClayDefine.TargetType)t;
				target.hitCount = target.targetType == ClayDefine.TargetType.Double ? 2 : 1;
				if (target.targetType == ClayDefine.TargetType.Item)
				{
					ClayItemBox itemBox = target.gameObject.AddComponent<ClayItemBox>();
					itemBox.itemManager = itemManager;
					itemManager.itemBox = itemBox;
				}
			}
		}

		ClayTargetManager targets = Root<ClayTargetManager>("ClayTargetManager");
		targets.objectPool = pool;
		targets.clayFire = fire;
		targets.itemManager = itemManager;

		ClayMaingame game = Root<ClayMaingame>("ClayMaingame");
		game.itemManager = itemManager;
		game.clayTargetManager = targets;
		game.clayUI = Child("clayUI", game.transform, Vector3.zero).AddComponent<ClayUI>();
		game.clayUI.uiIngameTournament = IngameDisplay(game.clayUI.transform);
		MatchPopups(game, system);
		Root<IngameBga>("IngameBga").gameSystemBase = system;
	}

	/// <summary>
	/// A skater holds its model as a child with an Animation.
	/// </summary>
	static T Skater<T>(string name, Transform parent) where T : ShortTrackSkater
	{
		GameObject skater = Child(name, parent, Vector3.zero);
		Child("model", skater.transform, Vector3.zero).AddComponent<Animation>();
		return skater.AddComponent<T>();
	}

	static GameObject Skaters(string name, Transform parent, int count, bool fever)
	{
		GameObject group = Child(name, parent, Vector3.zero);
		for (int i = 0; i < count; i++) Skater<ShortTrackSkater>("skater" + i, group.transform).isNPCFever = fever;
		return group;
	}

	/// <summary>
	/// A hurdle holds its model as its first child.
	/// </summary>
	static GameObject Hurdles(string name, Transform parent, int count, ShortTrackDefine.HurdleType type, ItemManager itemManager)
	{
		GameObject group = Child(name, parent, Vector3.zero);
		for (int i = 0; i < count; i++)
		{
			GameObject hurdle = Child(name + i, group.transform, Vector3.zero);
			Child("model", hurdle.transform, Vector3.zero);
			ShortTrackHurdle h = hurdle.AddComponent<ShortTrackHurdle>();
			h.hurdleType = type;
			h.itemManager = itemManager;
		}
		return group;
	}
}
