using System;
using System.Text;

public class Utility
{
	/// <summary>
	/// The clock the game's time rules read; a test may set it.
	/// </summary>
	public static Func<DateTime> UtcNow = () => DateTime.UtcNow;

	/// <summary>
	/// Whole seconds since 1970-01-01 UTC.
	/// </summary>
	public static int CurrentUtcTime()
	{
		return (int)(UtcNow() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	public static byte[] ToByteArray(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	public static string ToString(byte[] data)
	{
		return Encoding.UTF8.GetString(data);
	}

	/// <summary>
	/// XORs each character with the key's low 16 bits; a second call with the same key gives the text back.
	/// </summary>
	public static string XOR_EncryptDecrypt(string text, uint key)
	{
		StringBuilder result = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			result.Append((char)(text[i] ^ (ushort)key));
		}
		return result.ToString();
	}
}
