using UnityEngine;

/**
 * This information screen simply displays info text and provides a url link to iTween GUI. 
 */

public class SampleInfo : MonoBehaviour{
	
	/// <summary>
	/// OnGUI runs several times per frame, so the label, button and link are rebuilt on every call
	/// and nothing is cached between calls.
	/// </summary>
	void OnGUI (){
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		// Button returns true only on the click event, so the link opens once per click rather
		// than once per frame.
		if(GUILayout.Button("http://itween.pixelplacement.com")){
			Application.OpenURL ("http://itween.pixelplacement.com");
		}
		GUILayout.EndHorizontal();
	}

}
