// Stand-in for NGUI 2.x (locally extended): UIDraggablePanel. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	// Where ResetPosition puts the scroll, relative to the content (0,0 is the top).
	public Vector2 relativePositionOnReset = Vector2.zero;

	Vector2 mOffset = Vector2.zero;

	// The current scroll position, as last set by ResetPosition (nothing is dragged here).
	public Vector2 DragStartOffset { get { return mOffset; } }

	public void ResetPosition() { mOffset = relativePositionOnReset; }
}
