/*
 * Passes item notifications on to the tournament in-game UI; Start and Update do nothing.
 */
using UnityEngine;

public class TennisUI : MonoBehaviour
{
    public UIIngameTournament uiIngameTournament;
    private bool m_isGamePlaying;

	void Start()
	{
	
	}

	void Update()
	{
	}

	public void PlayItem(CommonDefine.ItemType itemType)
	{
        uiIngameTournament.PlayItem(itemType);
	}
}
