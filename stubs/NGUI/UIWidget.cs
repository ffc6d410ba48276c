// Stand-in for NGUI 2.x: UIWidget, the base of UILabel, UISprite and UITexture. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	public virtual Texture mainTexture { get; set; }

	// Nothing is drawn here, so there is no pixel size to match.
	public virtual void MakePixelPerfect() { }
}
