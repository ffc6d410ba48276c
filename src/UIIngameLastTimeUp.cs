/*
 * Popup whose Play writes the added time into its label.
 */
using UnityEngine;

public class UIIngameLastTimeUp : UIPopupPanel
{
	public UILabel labelAddTime;

	public void Play(int addTime)
	{
		labelAddTime.text = addTime.ToString ();
	}
}
