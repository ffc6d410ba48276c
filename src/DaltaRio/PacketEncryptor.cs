/*
 * Turns packet strings into bytes and back, and can optionally pass them through Rijndael with a
 * 128-bit block in its default CBC mode with PKCS7 padding. Both methods use the class's static
 * key and the same IV array. Encrypt UTF-8 encodes the text and then encrypts it, and Decrypt
 * reverses both steps. The same Cipher flag must be used for both calls on one payload, since with
 * false they only encode or decode text.
 */
using System.Text;
using System.IO;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;

namespace DaltaRio
{
    public class PacketEncryptor
    {
        private static string key = "YOUR_AES_KEY_16B"; // key

        public static byte[] Encrypt(string PlainData, bool Cipher = true)
        {
            byte[] plainBytes = UTF8Encoding.UTF8.GetBytes(PlainData);
            byte[] pBytes = null;
            if (Cipher)
            {
                RijndaelManaged r = new RijndaelManaged();
                // Assigning Key below resets the key size to the UTF-8 byte length of the key
                // string, so that length must be 16, 24 or 32.
                r.KeySize = 256;
                r.BlockSize = 128;
                r.Key = UTF8Encoding.UTF8.GetBytes(key);
                r.IV = new byte[] { 7, 9, 1, 0, 5, 4, 6, 5, 5, 8, 6, 4, 3, 2, 1, 1 };

                using (MemoryStream m = new MemoryStream())
                {
                    // The CryptoStream must be disposed before m.ToArray(), because disposing
                    // writes the final padded block. Reading any earlier would drop that block.
                    using (CryptoStream cs = new CryptoStream(m, r.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(plainBytes, 0, plainBytes.Length);
                    }
                    pBytes = m.ToArray();
                }

                return pBytes;
            }
            else
                return plainBytes;
        }

        public static string Decrypt(byte[] EncryptTxt, bool Cipher = true)
        {
            string result = null;

            if (Cipher)
            {
                RijndaelManaged r = new RijndaelManaged();
                r.KeySize = 256;
                r.BlockSize = 128;
                r.Key = UTF8Encoding.UTF8.GetBytes(key);
                r.IV = new byte[] { 7, 9, 1, 0, 5, 4, 6, 5, 5, 8, 6, 4, 3, 2, 1, 1 };

                // A wrong key or IV, or truncated input, breaks the padding of the last block, and
                // ReadToEnd then throws a CryptographicException.
                using (MemoryStream m = new MemoryStream(EncryptTxt))
                using (CryptoStream cs = new CryptoStream(m, r.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader sr = new StreamReader(cs))
                {
                    result = sr.ReadToEnd();
                }
            }
            else
            {
                // Mirrors Encrypt with Cipher false. StreamReader decodes as UTF-8 by default.
                using (MemoryStream m = new MemoryStream(EncryptTxt))
                using (StreamReader sr = new StreamReader(m))
                {
                    result = sr.ReadToEnd();
                }
            }
            return result;
        }
    }
}
