// Stand-in for NGUI 2.x: UIPanel. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// x, y: centre of the clip area; z, w: its width and height.
	public Vector4 clipRange = new Vector4(0f, 0f, 0f, 0f);
	public bool widgetsAreStatic = false;

	// No draw buffers to rebuild.
	public void Refresh() { }
}
