/*
 * Forwards item notices to the tournament UI.
 */
using UnityEngine;

public class BoxingUI : MonoBehaviour 
{
	public UIIngameTournament uiIngameTournament;

	void Start () 
	{
	
	}

	void Update () {
	
	}
	
	public void PlayItem(CommonDefine.ItemType itemType)
	{
		uiIngameTournament.PlayItem(itemType);
	}
}
