using UnityEngine;

/// <summary>
/// The range scenes: Archery (the shooter with bow and cameras, the target 70 m down the range,
/// the arrows, the item box) and Golf (the one-hole course: tee, fairway, green and cup colliders,
/// the ball, the caddy, balloons, the crowd and the shot gauges). Both hold the match's in-game
/// display and popups; the engine fills the rest of the inspector fields.
/// </summary>
public static partial class SceneTable
{
	static readonly Vector3 ArcheryTargetPosition = new Vector3(0f, 1.5f, 70f);
	// The tee is where GolfBall puts the ball; the cup is about 875 units down the course, 85 below.
	static readonly Vector3 GolfTee = new Vector3(1079.54f, 33.66f, -892.16f);
	static readonly Vector3 GolfCup = new Vector3(1049f, -51.5f, -18f);
	const float GolfSurface = -51f;

	static void BuildArchery()
	{
		Popups();
		Camera uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();

		ArcheryGameSystem system = Root<ArcheryGameSystem>("GameSystem");
		system.feverSystem = FeverLevels(system);
		Root<ArcheryTimer>("ArcheryTimer");
		ArcheryMainGame game = Root<ArcheryMainGame>("ArcheryMainGame");

		Camera mainCamera = Root<Camera>("MainCamera");
		mainCamera.gameObject.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0f, 1.6f, -1f);
		game.archeryCamera = mainCamera.gameObject.AddComponent<ArcheryCamera>();
		game.archeryFollowCamera = Root<Camera>("FollowCamera").gameObject.AddComponent<ArcheryFollowCamera>();

		// The player finds its bow by the child's name.
		game.archeryPlayer = Root<ArcheryPlayer>("ArcheryPlayer");
		game.archeryPlayer.transform.position = new Vector3(0.2f, 1.5f, 0f);
		game.archeryPlayer.uiCamera = uiCamera;
		Child("ArcheryBow", game.archeryPlayer.transform, new Vector3(0.2f, 1.5f, 0.3f)).AddComponent<ArcheryBow>();

		game.archeryTarget = Root<ArcheryTarget>("ArcheryTarget");
		game.archeryTarget.transform.position = ArcheryTargetPosition;

		// Six arrows and two lucky ones, taken in turn.
		game.archeryArrowManager = Root<ArcheryArrowManager>("ArcheryArrowManager");
		for (int i = 0; i < 8; i++)
		{
			GameObject arrow = Child("Arrow" + i, game.archeryArrowManager.transform, Vector3.zero);
			if (i < 6)
				arrow.AddComponent<ArcheryArrow>();
			else
				arrow.AddComponent<ArcheryLucky>();
		}

		ItemManager itemManager = Root<ItemManager>("ItemManager");
		itemManager.gameSystemInstance = system;
		game.itemManager = itemManager;
		game.archeryItemBox = Child("archeryItemBox", game.transform, ArcheryTargetPosition).AddComponent<ArcheryItemBox>();
		game.archeryItemBox.itemManager = itemManager;
		itemManager.itemBox = game.archeryItemBox;

		game.archeryUI = Child("archeryUI", game.transform, Vector3.zero).AddComponent<ArcheryUI>();
		game.archeryUI.uiIngameTournament = IngameDisplay(game.archeryUI.transform);

		MatchPopups(game, system);
		Root<IngameBga>("IngameBga").gameSystemBase = system;
	}

	static void BuildGolf()
	{
		Popups();
		Camera uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();

		GolfGameSystem system = Root<GolfGameSystem>("GameSystem");
		system.feverSystem = FeverLevels(system);

		// The main camera looks down the course from behind the tee; the ball saves this pose.
		Camera mainCamera = Root<Camera>("MainCamera");
		mainCamera.gameObject.tag = "MainCamera";
		Vector3 down = GolfCup - GolfTee;
		down.y = 0f;
		down.Normalize();
		mainCamera.transform.position = GolfTee - down * 145f + Vector3.up * 35f;
		mainCamera.transform.LookAt(GolfCup);

		GolfMainGame game = Root<GolfMainGame>("GolfMainGame");
		game.m_uicamera = uiCamera;
		game.m_camera_follower = mainCamera.gameObject.AddComponent<GolfCameraFollower>();
		game.m_objEquipment = Child("m_objEquipment", game.transform, GolfTee);
		game.m_holecup = Child("holecup", game.transform, GolfCup);
		game.m_holeboards = new GameObject[GolfDefine.HOLE_BOARD_RADIUS.Length];
		for (int i = 0; i < game.m_holeboards.Length; i++)
			game.m_holeboards[i] = Child("holeboard" + i, game.transform, GolfCup);
		game.m_GolfIron = Child("m_GolfIron", game.transform, GolfTee);
		game.m_golfIronTransform = Child("m_golfIronTransform", game.m_GolfIron.transform, GolfTee).transform;
		game.m_audioclips = new AudioClip[16];

		// The shot gauges: the tee one shows while the ball waits, the putt one once it stops.
		game.m_slider_shot = Child("m_slider_shot", game.transform, Vector3.zero).AddComponent<GolfSlider>();
		game.m_slider_shot2 = Child("m_slider_shot2", game.transform, Vector3.zero).AddComponent<GolfSlider>();
		game.m_slider_shot2.gameObject.SetActive(false);
		game.m_FeverPushUI = Child("m_FeverPushUI", game.transform, Vector3.zero).AddComponent<GolfFeverPushUI>();
		game.m_FeverPushUI.gameObject.SetActive(false);
		game.m_FeverFastShootUI = Child("m_FeverFastShootUI", game.transform, Vector3.zero).AddComponent<GolfFeverFastShootUI>();
		game.m_FeverFastShootUI.gameObject.SetActive(false);
		game.m_UIHoleIn = Animated<GolfUIHoleIn>("m_UIHoleIn", game.transform);
		game.m_UIHoleIn.gameObject.SetActive(false);

		GolfCourse(game);
		// The course is built at a large scale: its gravity is set to match.
		Physics.gravity = new Vector3(0f, -280f, 0f);

		GolfBall ball = Root<GolfBall>("GolfBall");
		ball.transform.position = GolfTee;
		ball.gameObject.AddComponent<Rigidbody>();
		ball.gameObject.AddComponent<SphereCollider>().radius = 1f;
		ball.m_idnr = 1;
		ball.m_txtHoleinOne = Animated<Animation>("m_txtHoleinOne", ball.transform).gameObject;
		ball.m_txtNicehhot = Animated<Animation>("m_txtNicehhot", ball.transform).gameObject;
		ball.m_txtFairshot = Animated<Animation>("m_txtFairshot", ball.transform).gameObject;
		game.m_current_ball = ball;

		game.m_Caddy = Root<GolfCaddy>("Caddy");
		game.m_Caddy.m_Ball = ball.transform;
		game.m_Caddy.m_HoleCup = game.m_holecup.transform;

		// Seven balloon launch points over the green and a pool of seven balloons.
		game.m_BalloonManager = Root<GolfBalloonManager>("GolfBalloonManager");
		game.m_BalloonManager.m_BalloonContainer = Child("Balloons", game.m_BalloonManager.transform, Vector3.zero).transform;
		game.m_BalloonManager.m_Outer = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			game.m_BalloonManager.m_Outer[i] = Child("Outer" + i, game.m_BalloonManager.transform, GolfCup + new Vector3(-60f + i * 20f, 0f, 40f));
			GolfBalloon balloon = Child("Balloon" + i, game.m_BalloonManager.m_BalloonContainer, Vector3.zero).AddComponent<GolfBalloon>();
			balloon.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			balloon.m_Animation = Animated<Animation>("m_Animation", balloon.transform);
			balloon.m_Mesh = Child("m_Mesh", balloon.transform, Vector3.zero);
			balloon.m_Mesh.AddComponent<MeshRenderer>();
		}

		// The crowd: two stands of three groups, each of two figures.
		game.m_ExtraManager = Root<GolfExtarManager>("GolfExtarManager");
		for (int c = 0; c < 2; c++)
		{
			GolfExtraClass stand = Child("ExtraClass" + c, game.m_ExtraManager.transform, GolfCup + new Vector3(c == 0 ? -120f : 120f, 0f, 0f)).AddComponent<GolfExtraClass>();
			for (int g = 0; g < 3; g++)
			{
				Transform group = Child("ExtraGroup" + g, stand.transform, stand.transform.position).transform;
				for (int f = 0; f < 2; f++)
				{
					GameObject figure = Child("Extra" + f, group, group.position + Vector3.forward * f * 5f);
					Child("Mesh", figure.transform, figure.transform.position).AddComponent<MeshRenderer>();
					figure.AddComponent<GolfExtra>();
				}
			}
		}

		game.m_VoicePlayer = Root<VoicePlayer>("VoicePlayer");
		game.m_VoicePlayer.m_VoiceList = new AudioClip[5];
		game.m_VoicePlayer.m_PriorityVoiceList = new AudioClip[1];

		ItemManager itemManager = Root<ItemManager>("ItemManager");
		itemManager.gameSystemInstance = system;
		game.itemManager = itemManager;
		MatchPopups(game, system);
		IngameDisplay(game.transform);
		Root<IngameBga>("IngameBga").gameSystemBase = system;
	}

	/// <summary>
	/// The course's ground: rough round the tee and under the caddy's spot there, the fairway down
	/// to the green, the green round the cup (open over it, with the cup's bottom far below), and
	/// lower rough on either side and beyond; at the cup, the trigger that drops a ball rolling over
	/// it, kept out of ray casts.
	/// </summary>
	static void GolfCourse(GolfMainGame game)
	{
		Transform course = new GameObject("Course").transform;
		float x = GolfCup.x, z = GolfCup.z, cup = 2.5f;
		Ground("dummy_rough001", course, 1050f, 1130f, -923f, -863f, 31f);
		Ground("dummy_fairway001", course, x - 100f, x + 100f, -900f, z - 150f, GolfSurface);
		Ground("dummy_green001", course, x - 100f, x + 100f, z - 150f, z - cup, GolfSurface);
		Ground("dummy_green001", course, x - 100f, x - cup, z - cup, z + cup, GolfSurface);
		Ground("dummy_green001", course, x + cup, x + 100f, z - cup, z + cup, GolfSurface);
		Ground("dummy_green001", course, x - 100f, x + 100f, z + cup, z + 60f, GolfSurface);
		Ground("dummy_rough002", course, x - 400f, x - 100f, -900f, 400f, GolfSurface - 1f);
		Ground("dummy_rough002", course, x + 100f, x + 400f, -900f, 400f, GolfSurface - 1f);
		Ground("dummy_rough002", course, x - 100f, x + 100f, z + 60f, 400f, GolfSurface - 1f);
		Ground("CupBottom", course, x - cup, x + cup, z - cup, z + cup, GolfSurface - 60f);

		GameObject hole = Child("HoleCupException", course, GolfCup);
		hole.layer = LayerMask.NameToLayer("Ignore Raycast");
		BoxCollider box = hole.AddComponent<BoxCollider>();
		box.size = new Vector3(6f, 4f, 6f);
		box.isTrigger = true;
	}

	/// <summary>
	/// A 40-unit-deep slab of ground from x0 to x1 and z0 to z1, its top at y.
	/// </summary>
	static void Ground(string name, Transform parent, float x0, float x1, float z0, float z1, float y)
	{
		BoxCollider box = Child(name, parent, new Vector3((x0 + x1) * 0.5f, y - 20f, (z0 + z1) * 0.5f)).AddComponent<BoxCollider>();
		box.size = new Vector3(x1 - x0, 40f, z1 - z0);
	}
}
