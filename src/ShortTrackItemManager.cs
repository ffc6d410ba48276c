/*
 * Schedules the next item time and gives the linked hurdle its item type in advance.
 */
using UnityEngine;

public class ShortTrackItemManager : ItemManager
{
	public ShortTrackHurdle hurdle;

	public override void NextItem( float time )
	{
		m_fNextItemTime = time + MakeNextItemTimeDelay();
		hurdle.SetItemType( MakeNextItemType() );
	}
}
