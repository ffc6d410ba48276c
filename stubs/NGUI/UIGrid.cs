// Stand-in for NGUI 2.x: UIGrid. Written for this project from the game's calls; not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;

	// Places the active children cell by cell from the grid's origin (x to the right, y downwards),
	// starting a new line after maxPerLine cells when maxPerLine > 0. Sorted orders them by name.
	public void Reposition()
	{
		List<Transform> list = NGUITools.ActiveChildren(transform, sorted);
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}
