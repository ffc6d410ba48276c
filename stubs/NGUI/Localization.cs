// Stand-in for NGUI 2.x (locally extended): Localization. No localized text exists here: Get answers the key itself. Written for this project from the game's calls; not NGUI's code.
using System;
using System.Globalization;
using System.Text;

public class Localization
{
	static Localization mInstance;

	public static Localization instance { get { if (mInstance == null) mInstance = new Localization(); return mInstance; } }

	// The key, then each argument, separated by spaces: Get("Number", 5) gives "Number 5".
	public string Get(string key, params object[] args)
	{
		if (args == null || args.Length == 0) return key;
		StringBuilder sb = new StringBuilder(key);
		foreach (object arg in args) sb.Append(' ').Append(Convert.ToString(arg, CultureInfo.InvariantCulture));
		return sb.ToString();
	}
}
