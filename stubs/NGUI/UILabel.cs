// Stand-in for NGUI 2.x: UILabel. Written for this project from the game's calls; not NGUI's code.
public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
