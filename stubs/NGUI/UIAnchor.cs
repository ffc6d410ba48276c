// Stand-in for NGUI 2.x: UIAnchor. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
}
