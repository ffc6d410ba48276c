using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's scene table: what each scene holds. Unity would read this from the scene files;
/// here each scene's root objects are made in code by a method Build&lt;scene name&gt; (one file per
/// part of the game), and the engine fills the inspector fields that are left unset.
/// </summary>
public static partial class SceneTable
{
	public static bool Build(string name)
	{
		MethodInfo build = typeof(SceneTable).GetMethod("Build" + name, BindingFlags.Static | BindingFlags.NonPublic);
		if (build == null) return false;
		build.Invoke(null, null);
		return true;
	}

	/// <summary>
	/// Popup panels are saved switched off in the scenes; UIPopupPanelManager switches them on.
	/// </summary>
	public static void Filled(string name)
	{
		foreach (GameObject go in EngineHost.AllObjects)
			if (go.GetComponent<UIPopupPanel>() != null) go.SetActive(false);
	}

	static void BuildLoading()
	{
		Root<Loading>("Loading");
	}

	static T Root<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// The NGUI camera every scene with popups holds: orthographic, on the GUI layer.
	/// </summary>
	static void GuiCamera()
	{
		Camera camera = Root<Camera>("UICamera");
		camera.isOrthoGraphic = true;
		camera.gameObject.layer = LayerMask.NameToLayer("GUI");
		camera.gameObject.AddComponent<UICamera>();
	}

	/// <summary>
	/// The scene's message box and network-loading popup, which MessageBoxManager and NetworkLoading show.
	/// </summary>
	static void Popups()
	{
		GuiCamera();
		UIPopupPanelMessageBox box = Root<UIPopupPanelMessageBox>("uiPopupPanelMessageBox");
		box.messageBoxHead = Child("messageBoxHead", box.transform, Vector3.zero).AddComponent<MessageBoxHead>();
		box.messageBoxHead.headObjects = new GameObject[] { Child("head", box.messageBoxHead.transform, Vector3.zero) };
		Root<MessageBoxManager>("MessageBoxManager").uiPopupPanelMessageBox = box;
		Root<NetworkLoading>("NetworkLoading");
	}

	static void BuildTitle()
	{
		Popups();
		Title title = Root<Title>("Title");
		// Title declares its quit popup by the base type; the scene holds the quit message box there.
		title.uiPopupPanelMsgBoxQuit = Root<UIPopupPanelMsgBoxQuit>("uiPopupPanelMsgBoxQuit");
		// The login buttons are on the Facebook login popup, so they can be clicked while it shows.
		title.uiPopupPanelFaceBookLogin = Root<UIPopupPanel>("uiPopupPanelFaceBookLogin");
		title.loginButton = Child("loginButton", title.uiPopupPanelFaceBookLogin.transform, Vector3.zero);
		title.guestLoginButton = Child("guestLoginButton", title.uiPopupPanelFaceBookLogin.transform, Vector3.zero);
	}

	static GameObject Child(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static void BuildPark()
	{
		new GameObject("ParkBackGround").AddComponent<ParkBackGround>();

		// Four waypoints round the park, each with two landing spots.
		Transform points = new GameObject("WayPoints").transform;
		GameObject[] wayPoints = new GameObject[4];
		for (int i = 0; i < wayPoints.Length; i++)
		{
			float angle = i * Mathf.PI * 0.5f;
			Vector3 center = new Vector3(Mathf.Cos(angle) * 10f, 2f, Mathf.Sin(angle) * 10f);
			wayPoints[i] = Child("WayPoint" + i, points, center);
			Child("Spot0", wayPoints[i].transform, center + Vector3.left);
			Child("Spot1", wayPoints[i].transform, center + Vector3.right);
		}

		for (int i = 0; i < 2; i++)
		{
			GameObject ball = new GameObject("ParkBall" + i);
			ball.AddComponent<Animation>();
			ball.AddComponent<ParkAnimationControl>();
			ball.AddComponent<ParkMove>();
			ball.AddComponent<ParkBallResource>();
			Child("Mesh", ball.transform, Vector3.zero).AddComponent<MeshRenderer>();

			ParkAI ai = new GameObject("ParkAI" + i).AddComponent<ParkAI>();
			ai.target = ball;
			ai.firstIndex = i;
			ai.wayPoints = wayPoints;
		}
	}
}
