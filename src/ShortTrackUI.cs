using UnityEngine;

/// <summary>
/// Short track in-game UI: the tap guide for the start dash and the item display.
/// </summary>
public class ShortTrackUI : MonoBehaviour
{
	public UIIngameTournament uiIngameTournament;
	public ShortTrackTouchGuide touchGuide;

	/// <summary>
	/// Shows the tap guide; it hides once the player has left the start dash.
	/// </summary>
	public void Init()
	{
		touchGuide.Play();
	}

	void Update()
	{
		if(touchGuide.IsPlay == true
			&& ShortTrackGameSystem.Instance.Player.CurrentState == ShortTrackDefine.SkaterState.Play)
		{
			touchGuide.Stop();
		}
	}

	public void PlayItem(CommonDefine.ItemType itemType)
	{
		uiIngameTournament.PlayItem(itemType);
	}
}
