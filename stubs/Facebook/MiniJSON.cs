// Stand-in for the Facebook SDK's bundled copy of MiniJSON (Facebook.MiniJSON.Json); it uses the MiniJSON stand-in. Written for this project from the game's calls; not the SDK's code.
namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
	}
}
