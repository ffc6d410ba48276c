/*
 * Scales an object in x and y by how much taller the screen is than a 640x960 layout, then shifts
 * it toward its anchor edge by half the cell's size change.
 */
using UnityEngine;

public class AutoResizer : MonoBehaviourObject {

	public enum Anchor
	{
		Top,
		Bottom,
		Left,
		Right,
		Center,
	}

	public const float DEFAULT_SCREEN_WIDTH = 640f;
	public const float DEFAULT_SCREEN_HEIGHT = 960f;
	public Anchor anchor = Anchor.Center;
	public float cellWidth = 100f;
	public float cellHeight = 100f;
	// Use this for initialization
	void Awake () 
	{
		UpdateSize ();
	}

	private void UpdateSize()
	{
		float w = Screen.width;
		float h = Screen.height;
		float screenRatio = h / w;
		
		float iphone = DEFAULT_SCREEN_HEIGHT / DEFAULT_SCREEN_WIDTH;
		
		if( iphone == screenRatio ) {
			return;
		}
		
		// For 720x1280, 1.778 over 1.5 gives ratio 1.185; a 100-unit cell grows 18.5 units, so
		// 9.26 is shifted, and Center applies no shift.
		float ratio = screenRatio / iphone;
		
		Vector3 temp = _transform.localScale;
		
		temp.x *= ratio;
		temp.y *= ratio;
		
		_transform.localScale = temp;
		
		float child_space_x = (cellWidth * (ratio - 1f))/2f;
		float child_space_y = (cellHeight * (ratio - 1f))/2f;
		
		Vector3 localPos = _transform.localPosition;
		switch( anchor )
		{
		case Anchor.Top:
			localPos.y -= child_space_y;
			break;
		case Anchor.Bottom:
			localPos.y += child_space_y;
			break;
		case Anchor.Left:
			localPos.x -= child_space_x;
			break;
		case Anchor.Right:
			localPos.x += child_space_x;
			break;
		}
		
		_transform.localPosition = localPos;
	}
}
