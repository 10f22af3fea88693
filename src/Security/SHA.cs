/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns the 32-byte digest as 44-character
 * Base64; null input throws from GetBytes.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Obnoza.FC.Security
{
	/// <summary>
	/// SHA 的摘要说明。
	/// </summary>
	public sealed class SHA
	{
		public static string Encrypt(string str)
		{
			byte[] buffer1 =System.Text.Encoding.UTF8.GetBytes(str);
			SHA256Managed sha256 = new SHA256Managed();
			
			byte[] buffer2=sha256.ComputeHash(buffer1);
			return Convert.ToBase64String(buffer2);
		}
	}
}
