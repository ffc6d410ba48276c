// Stand-in for the Facebook Unity SDK (FBResult era): FBResult, the answer handed to a callback. Written for this project from the game's calls; not the SDK's code.
public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	// Null when the call succeeded.
	public string Error { get; private set; }
	// The answer's JSON text.
	public string Text { get; private set; }
}
