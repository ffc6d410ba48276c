using UnityEngine;

public static partial class SceneTable
{
	/// <summary>
	/// The game's first scene (SceneManager assumes Initialize comes first), which hands on to Title
	/// through SceneManager so that SceneManager knows Title as the current scene. The background
	/// service lives on the scene manager's object, whose scene it reads.
	/// </summary>
	static void BuildInitialize()
	{
		SceneManager.Instance.gameObject.AddComponent<BackGroundService>();
		Root<InitializeScene>("Initialize");
	}
}

/// <summary>
/// The host's part of the Initialize scene, whose own objects are not in the game's scripts: it
/// changes to the Title scene as the game's start does.
/// </summary>
public class InitializeScene : MonoBehaviour
{
	void Start()
	{
		SceneManager.Instance.ChangeScene(SceneManager.Scene.Title);
	}
}
