// Stand-in for NGUI 2.x: UITable. Written for this project from the game's calls; not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	// Widgets have no measured size here, so every row is given the same height.
	const float RowHeight = 100f;

	public bool sorted = false;

	// Stacks the active children in one column downwards from the table's origin; sorted orders them by name.
	public void Reposition()
	{
		List<Transform> list = NGUITools.ActiveChildren(transform, sorted);
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(0f, -RowHeight * i, t.localPosition.z);
		}
	}
}
