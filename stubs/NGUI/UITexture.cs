// Stand-in for NGUI 2.x: UITexture (its texture is UIWidget.mainTexture). Written for this project from the game's calls; not NGUI's code.
public class UITexture : UIWidget
{
}
