/*
 * On entry, puts the texture indexed by the current game's enum value on the flag material, unless
 * that slot is null.
 */
using UnityEngine;

public class UIPopupPanelCharacterReadyFlag : UIPopupPanel
{
	public Texture2D[] sportsTexture;
	public Renderer flagRenderer;

	private Texture2D GetFlagTexture()
	{
		return  sportsTexture[(int)GameData.Instance.CurrentGame];
	}

	protected override void OnIn(bool isFirstCall)
	{
		Texture2D flagTexture = GetFlagTexture();
		if (flagTexture == null) return;

		flagRenderer.material.mainTexture = flagTexture;
	}
}
