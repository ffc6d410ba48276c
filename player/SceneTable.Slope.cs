using UnityEngine;

/// <summary>
/// The Bobsleigh run, the Athletic run (relay race) and the Baseball background. The engine fills the
/// rest of the inspector fields.
/// </summary>
public static partial class SceneTable
{
	/// <summary>
	/// The sled, its camera, the track (rail manager, pattern, object pool with the item box), the bomb
	/// warnings, the distance bonus, the fever background, the in-game display and the match popups.
	/// </summary>
	static void BuildBobsleigh()
	{
		Popups();
		Root<BobsleighTimer>("BobsleighTimer");

		BobsleighGameSystem system = Root<BobsleighGameSystem>("BobsleighGameSystem");
		system.feverSystem = FeverLevels(system);
		system.m_railManager = Child("RailManager", system.transform, Vector3.zero).AddComponent<BobsleighRailManager>();
		system.m_pattern = Child("Pattern", system.transform, Vector3.zero).AddComponent<BobsleighPattern>();
		system.m_warnings = Child("Warnings", system.transform, Vector3.zero).AddComponent<BobsleighWarning>();
		system.m_objectPool = Child("ObjectPool", system.transform, Vector3.zero).AddComponent<BobsleighObjectPool>();
		system.m_objectPool.hurdles = Child("hurdles", system.m_objectPool.transform, Vector3.zero);
		// The pool's item box is the one the item manager gives the next item to.
		BobsleighHurdle itemBox = Child("ItemBox", system.m_objectPool.hurdles.transform, Vector3.zero).AddComponent<BobsleighHurdle>();
		itemBox.hurdleType = BobsleighDefine.HurdleType.ItemBox;

		system.m_player = Root<BobsleighPlayer>("Bobsleigh");
		Camera camera = Root<Camera>("MainCamera");
		camera.transform.position = new Vector3(0f, 3f, -7f);
		system.m_gameCamera = camera.gameObject.AddComponent<BobsleighCamera>();
		system.m_gameCamera.bobsleigh = system.m_player;
		system.m_gameCamera.radialBlur = camera.gameObject.AddComponent<BobsleighRadialBlur>();

		Root<BobsleighDistanceBonus>("BobsleighDistanceBonus").m_distance = 100f;
		Root<MeshRenderer>("BobsleighBackground").gameObject.AddComponent<BobsleighBackground>();

		BobsleighMainGame game = Root<BobsleighMainGame>("BobsleighMainGame");
		ItemManager itemManager = Child("itemManager", game.transform, Vector3.zero).AddComponent<ItemManager>();
		itemManager.gameSystemInstance = system;
		itemManager.itemBox = itemBox;
		itemBox.itemManager = itemManager;
		game.itemManager = itemManager;
		IngameDisplay(game.transform);
		MatchPopups(game, system);
	}

	/// <summary>
	/// The relay: the track round the origin, five runners (the first is the player's), the fever hit
	/// mark with its button and message, and the dog that chases the runners.
	/// </summary>
	static void BuildAthleticRun()
	{
		GuiCamera();
		Root<AthleticRunTrackPath>("Track");
		AthleticRunGameSystem system = Root<AthleticRunGameSystem>("AthleticRunGameSystem");
		system.AthleticChar = new AthleticRunCharacter[5];
		Transform[] runners = new Transform[system.AthleticChar.Length];
		for (int i = 0; i < runners.Length; i++)
		{
			GameObject go = new GameObject("Runner" + i);
			go.AddComponent<Animation>();
			AthleticRunRunner runner = go.AddComponent<AthleticRunRunner>();
			runner.side = i * 1.22f;
			runner.startLine = AthleticRunDefine.startLine;
			runner.RunSpeed = 10.5f;	// a runner takes the baton at the run-up's pace (AthleticRunCharacter's ready state)
			runner.isChrSelect = i == 0;
			runner.CharFace = new GameObject[3];
			for (int f = 0; f < runner.CharFace.Length; f++)
				runner.CharFace[f] = Child("Face" + f, go.transform, Vector3.zero);
			// The baton runner waiting at the line, who breaks off when the race starts.
			runner.ReadyObject = Child("ReadyObject", go.transform, Vector3.zero);
			runner.ReadyObject.AddComponent<Animation>();
			system.AthleticChar[i] = runner;
			runners[i] = go.transform;
		}

		AthleticRunMasseText message = Root<AthleticRunMasseText>("MasseText");
		GameObject hitPos = Root<AthleticRunHitPos>("HitPos").gameObject;
		AthleticRunFeverHit feverHit = Child("FeverHit", hitPos.transform, Vector3.zero).AddComponent<AthleticRunFeverHit>();
		Child("HitEffect", feverHit.transform, Vector3.zero).AddComponent<ParticleSystem>();
		feverHit.Messagetext = message;

		GameObject dog = new GameObject("Dog");
		dog.transform.position = new Vector3(0f, 0f, -30f);
		dog.AddComponent<NavMeshAgent>();
		dog.AddComponent<Animation>();
		dog.AddComponent<AthleticRunDog>().playerTrsn = runners;
	}

	/// <summary>
	/// The Baseball background: the stands' fever animation and one effect a fever level, and the
	/// particle of a hit, driven by the game system's hit count and fever level.
	/// </summary>
	static void BuildBaseball()
	{
		BaseballGameSystem system = Root<BaseballGameSystem>("BaseballGameSystem");
		system.feverSystem = FeverLevels(system);
		BaseballBackground background = Root<BaseballBackground>("BaseballBackground");
		background.feverAnimation = Child("feverAnimation", background.transform, Vector3.zero).AddComponent<Animation>();
		int levels = system.feverSystem.feverTerm.Length;
		background.animations = new string[levels];
		background.effects = new GameObject[levels];
		for (int i = 0; i < levels; i++)
		{
			background.animations[i] = "fever" + i;
			background.effects[i] = Child("effect" + i, background.transform, Vector3.zero);
			background.effects[i].SetActive(false);
		}
	}
}
