/*
 * Turns a password into the lowercase hex SHA-256 digest of the UTF-8 bytes of the password
 * followed by a fixed salt string.
 */
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace MagickaServerUtil
{
	public static class Hashing
	{
		public static string Hash(string password)
		{
			// generate salt
			string salt = "";
			byte[] saltBytes = new byte[]
			{
				0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
			};
			for (int i = 0; i < saltBytes.Length; i++)
			{
				// Each salt byte becomes two uppercase hex digits, so 16 bytes give a 32-character
				// suffix; the 32-byte digest likewise gives 64 characters.
				salt += saltBytes[i].ToString("X2");
			}

			string s = password + salt;
			SHA256 sha = System.Security.Cryptography.SHA256.Create();
			byte[] hashBytes = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s));

			string hash = "";
			for (int i = 0; i < hashBytes.Length; i++)
			{
				hash += hashBytes[i].ToString("x2");
			}
			return hash;
		}
	}
}
