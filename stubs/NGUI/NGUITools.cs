// Stand-in for NGUI 2.x: NGUITools. Written for this project from the game's calls; not NGUI's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NGUITools
{
	// The first T found on the object itself or on one of its parents, going up.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// Used by UIGrid and UITable: the active children, in hierarchy order or by name.
	internal static List<Transform> ActiveChildren(Transform parent, bool sortByName)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (t != null && t.gameObject.activeSelf) list.Add(t);
		}
		return sortByName ? list.OrderBy(t => t.name, StringComparer.Ordinal).ToList() : list;
	}
}
