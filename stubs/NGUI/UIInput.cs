// Stand-in for NGUI 2.x: UIInput. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
