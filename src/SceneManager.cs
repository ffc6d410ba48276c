/*
 * Maps each Scene value to a Unity scene name and performs scene changes, keeping the previous and
 * current scene. The component lives on a DontDestroyOnLoad object found or created by Instance,
 * and Awake fills the name table once. A change stops pending WWWManager and CSApi work, then
 * either loads the target directly or, on the async path, grabs a screenshot and loads the Loading
 * scene. Two switches convert between CommonDefine.Game and the matching game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
	#region definition
	/// <summary>
	/// Numeric values start at 0 and follow declaration order; SceneCount is never registered, so
	/// ChangeScene ignores it.
	/// </summary>
	public enum Scene
	{
		Initialize = 0,
		Logo,
		Title,
		Mainmenu,
		Baseball,
		Soccer,
		ClayShooting,
		Bowling,
		Basketball,
		Tennis,
		Dart,
		Golf,
		PocketBall,
		Park,
		TableTennis,
		Hurdle,
		AFootball,
		Archery,
		Boxing,
		ShortTrack,
		Bobsleigh,
		EndGame,
		Loading,
		SceneCount
	};
	#endregion

	private static SceneManager m_instance = null;
	private Scene m_prevScene;
	private Scene m_currentScene;
	private Texture2D m_texCapture;
	private bool m_isAwake;
	/// <summary>
	/// Filled in Awake; ChangeScene acts only on keys added there.
	/// </summary>
	private Dictionary<Scene, string> m_dictScenes = new Dictionary<Scene, string>();



	/// <summary>
	/// Reuses a SceneManager already in the scene if there is one; otherwise it creates
	/// "_SceneManager", and AddComponent runs Awake at once.
	/// </summary>
	public static SceneManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(SceneManager)) as SceneManager;
				if (m_instance == null)
				{
					GameObject go = new GameObject("_SceneManager");
					DontDestroyOnLoad(go);
					m_instance = go.AddComponent<SceneManager>();
				}
			}
			return m_instance;
		}
	}

	void Awake()
	{
		// m_isAwake guards against registering twice, since Dictionary.Add throws on a duplicate
		// key.
		if (m_isAwake == false)
		{
			m_instance = this;
			RegisterScene(Scene.Initialize, "Initialize");
			RegisterScene(Scene.Logo, "Logo");
			RegisterScene(Scene.Title, "Title");
			RegisterScene(Scene.Mainmenu, "Mainmenu");
			RegisterScene(Scene.Baseball, "Baseball");
			RegisterScene(Scene.Soccer, "Soccer");
			RegisterScene(Scene.ClayShooting, "ClayShooting");
			RegisterScene(Scene.Bowling, "Bowling");
			RegisterScene(Scene.Basketball, "Basketball");
			RegisterScene(Scene.Tennis, "Tennis");
			RegisterScene(Scene.Dart, "Dart");
			RegisterScene(Scene.Golf, "Golf");
			RegisterScene(Scene.PocketBall, "PocketBall");
			RegisterScene(Scene.Park, "Park");
			RegisterScene(Scene.TableTennis, "TableTennis");
			RegisterScene(Scene.Hurdle, "Hurdle");
			RegisterScene(Scene.AFootball, "AFootball");
			RegisterScene(Scene.Archery, "Archery");
			RegisterScene(Scene.Boxing, "Boxing");
			RegisterScene(Scene.ShortTrack, "ShortTrack");
			RegisterScene(Scene.Bobsleigh, "Bobsleigh");
			RegisterScene(Scene.EndGame, "EndGame");
			RegisterScene(Scene.Loading, "Loading");
			
			m_isAwake = true;
			// Both start at Initialize, so PrevScene equals CurrentScene until the first change.
			m_prevScene = m_currentScene = Scene.Initialize;
		}
	}
	
	#region Public function

	public void ChangeScene(Scene scene)
	{
		ChangeScene(scene, false);
	}

	public void ChangeSceneAsync(Scene scene)
	{
		ChangeScene(scene, true);
	}

	public void ChangeGameScene()
	{
		ChangeGameScene(GameData.Instance.CurrentGame);
	}

	public void ChangeGameSceneAsync()
	{
		ChangeGameSceneAsync(GameData.Instance.CurrentGame);
	}

	public void ChangeGameScene(CommonDefine.Game game)
	{
		ChangeScene(GetGameScene(game), false);
	}

	public void ChangeGameSceneAsync(CommonDefine.Game game)
	{
		ChangeScene(GetGameScene(game), true);
	}

	public Scene CurrentScene
	{
		get { return m_currentScene; }
	}
	
	public string CurrentSceneName
	{
		// The key is present after Awake because ChangeScene accepts only registered scenes.
		get { return m_dictScenes[CurrentScene]; }
	}
	
	public Scene PrevScene
	{
		get { return m_prevScene; }
	}

	public Texture2D TexCapture
	{
		get { return m_texCapture; }
	}

	/// <summary>
	/// Reads the name Unity reports as loaded rather than m_currentScene, so during an async
	/// change, when Loading is what is loaded, it returns Game.None; an unknown name also falls
	/// back to Initialize and thus None.
	/// </summary>
	public CommonDefine.Game GetCurrentSceneGame()
	{
		Scene scene = Scene.Initialize;
		if (m_dictScenes.ContainsValue(Application.loadedLevelName))
		{
			foreach (KeyValuePair<Scene, string> kv in m_dictScenes)
			{
				if (kv.Value == Application.loadedLevelName)
				{
					scene = kv.Key;
					break;
				}
			}
		}

		return GetGameFromScene(scene);
	}

	/// <summary>
	/// False only for Loading, Initialize and Logo.
	/// </summary>
	public bool IsMessagePopupScene()
	{
		return CurrentScene != Scene.Loading && CurrentScene != Scene.Initialize &&
			   CurrentScene != Scene.Logo;
	}
	
	#endregion

	#region Private function

	void ChangeScene(Scene scene, bool isAsync)
	{
		// A scene with no registered name is ignored without error.
		if (m_dictScenes.ContainsKey(scene))
		{
			// State is updated before loading, so on the async path CurrentScene names the target
			// while the Loading scene is what actually loads.
			m_prevScene = m_currentScene;
			m_currentScene = scene;

			WWWManager.Instance.StopAllLoadWWW();
			CSApi.Instance.StopAll();

			if (isAsync)
				StartCoroutine(CaptureShotAndLoadLevel());
			else
				Application.LoadLevel(m_dictScenes[scene]);
		}
	}

	void RegisterScene(Scene scene, string name)
	{
		m_dictScenes.Add(scene, name);
	}

	Scene GetGameScene(CommonDefine.Game game)
	{
		// Baseball is the fallback for any game without a case below.
		Scene scene = Scene.Baseball;

		switch (game)
		{
		case CommonDefine.Game.Baseball:
			scene = Scene.Baseball;
			break;
		case CommonDefine.Game.Soccer:
			scene = Scene.Soccer;
			break;
		case CommonDefine.Game.ClayShooting:
			scene = Scene.ClayShooting;
			break;
		case CommonDefine.Game.Bowling:
			scene = Scene.Bowling;
			break;
		case CommonDefine.Game.Basketball:
			scene = Scene.Basketball;
			break;
		case CommonDefine.Game.Tennis:
			scene = Scene.Tennis;
			break;
		case CommonDefine.Game.Dart:
			scene = Scene.Dart;
			break;
		case CommonDefine.Game.Golf:
			scene = Scene.Golf;
			break;
		case CommonDefine.Game.PocketBall:
			scene = Scene.PocketBall;
			break;
		case CommonDefine.Game.Park:
			scene = Scene.Park;
			break;
		case CommonDefine.Game.TableTennis:
			scene = Scene.TableTennis;
			break;
		case CommonDefine.Game.Hurdle:
			scene = Scene.Hurdle;
			break;
		case CommonDefine.Game.AFootball:
			scene = Scene.AFootball;
			break;
		case CommonDefine.Game.Archery:
			scene = Scene.Archery;
			break;
		case CommonDefine.Game.Boxing:
			scene = Scene.Boxing;
			break;
		case CommonDefine.Game.ShortTrack:
			scene = Scene.ShortTrack;
			break;
		case CommonDefine.Game.Bobsleigh:
			scene = Scene.Bobsleigh;
			break;
		}

		return scene;
	}

	CommonDefine.Game GetGameFromScene(Scene scene)
	{
		// Game.None for every non-game scene such as Title or Loading.
		CommonDefine.Game game = CommonDefine.Game.None;

		switch (scene)
		{
		case Scene.Baseball:
			game = CommonDefine.Game.Baseball;
			break;
		case Scene.Soccer:
			game = CommonDefine.Game.Soccer;
			break;
		case Scene.ClayShooting:
			game = CommonDefine.Game.ClayShooting;
			break;
		case Scene.Bowling:
			game = CommonDefine.Game.Bowling;
			break;
		case Scene.Basketball:
			game = CommonDefine.Game.Basketball;
			break;
		case Scene.Tennis:
			game = CommonDefine.Game.Tennis;
			break;
		case Scene.Dart:
			game = CommonDefine.Game.Dart;
			break;
		case Scene.Golf:
			game = CommonDefine.Game.Golf;
			break;
		case Scene.PocketBall:
			game = CommonDefine.Game.PocketBall;
			break;
		case Scene.Park:
			game = CommonDefine.Game.Park;
			break;
		case Scene.TableTennis:
			game = CommonDefine.Game.TableTennis;
			break;
		case Scene.Hurdle:
			game = CommonDefine.Game.Hurdle;
			break;
		case Scene.AFootball:
			game = CommonDefine.Game.AFootball;
			break;
		case Scene.Archery:
			game = CommonDefine.Game.Archery;
			break;
		case Scene.Boxing:
			game = CommonDefine.Game.Boxing;
			break;
		case Scene.ShortTrack:
			game = CommonDefine.Game.ShortTrack;
			break;
		case Scene.Bobsleigh:
			game = CommonDefine.Game.Bobsleigh;
			break;
		}

		return game;
	}
	#endregion



	/// <summary>
	/// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen; reading
	/// earlier would capture an incomplete frame.
	/// </summary>
	IEnumerator CaptureShotAndLoadLevel()
	{
		yield return new WaitForEndOfFrame();

		if (m_texCapture != null)
		{
			// The previous capture is destroyed before it is replaced, since a texture marked
			// DontDestroyOnLoad persists across scene loads.
			DestroyImmediate(m_texCapture);
		}
		m_texCapture = null;

		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0,0,Screen.width,Screen.height), 0, 0);
		tex.Apply();


		m_texCapture = tex;

		// Keeps the capture alive through the load so the next scene can read it through
		// TexCapture.
		DontDestroyOnLoad(m_texCapture);

		Application.LoadLevel(m_dictScenes[Scene.Loading]);
	}
}
