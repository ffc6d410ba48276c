using UnityEngine;

/// <summary>
/// Script of the Loading scene, which SceneManager.ChangeSceneAsync shows: it loads the scene that
/// SceneManager already holds as the current one.
/// </summary>
public class Loading : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevel(SceneManager.Instance.CurrentSceneName);
	}
}
