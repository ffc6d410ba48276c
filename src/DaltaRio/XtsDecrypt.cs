/*
 * XORs a byte array in place with the repeating UTF-8 bytes of a built-in key string and returns
 * the same array, so applying it twice restores the input.
 */
using UnityEngine;
using System.Text;

namespace DaltaRio
{
	public class XtsDecrypt
	{
		public XtsDecrypt()
		{

		}

		public static byte[] Decrypt( byte[] btEncrypted )
		{
			string key = "YOUR_XOR_KEY";
			byte[] btKey = Encoding.UTF8.GetBytes( key );

			for( int i=0; i<btEncrypted.Length; ++i )
			{
				int keyIndex = i%btKey.Length;
				btEncrypted[i] = (byte)(btEncrypted[i]^btKey[keyIndex]);
			}
			
			return btEncrypted;
		}

	}
}
