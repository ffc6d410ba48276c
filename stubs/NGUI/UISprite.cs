// Stand-in for NGUI 2.x: UISprite. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public Type type = Type.Simple;
	public string spriteName;

	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
