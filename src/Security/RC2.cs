using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace Obnoza.FC.Security
{
		///<summary>
		/// This class provides encryption and decryption using the RC2 algorithm.
		///</summary>
		public sealed class RC2
		{
			/// <summary>
			/// Encrypts the data using RC2 with the 
			/// specified key and initialization vector.
			/// </summary>
			/// <param name="pToEncrypt">Data to encrypt.</param>
			/// <param name="key">Encryption key.</param>
            /// <param name="IV">Initialization vector.</param>
            /// <remarks>This Encrypt method does not initialize the Key and IV.
            /// You need to do that yourself.</remarks>
            /// <returns></returns>
			public static String Encrypt(string pToEncrypt, byte[] key, byte[] IV )
			{
				// UTF-8 on both sides lets any string round-trip. The result is Base64 text.
				byte[] BytesToBeEncrypted = Encoding.UTF8.GetBytes( pToEncrypt ); 

				using (RC2CryptoServiceProvider AES = new RC2CryptoServiceProvider())
				{
					// The caller's key and IV are used as given, not the provider's generated
					// ones. The IV must match RC2's 8-byte block.
					ICryptoTransform encrypto = AES.CreateEncryptor( key, IV ); 

					MemoryStream ms = new MemoryStream();

					using (CryptoStream cs = new CryptoStream( ms, encrypto, CryptoStreamMode.Write ))
					{
						cs.Write( BytesToBeEncrypted,0,BytesToBeEncrypted.Length ); 
						cs.FlushFinalBlock();
						cs.Close();
					}

					// MemoryStream.ToArray still works after the CryptoStream has closed ms.
					string EncryptedValue = Convert.ToBase64String( ms.ToArray() ); 

					ms.Close();
				    return EncryptedValue;
				}

			}

			/// <summary>
			/// Decrypts data using RC2 with the 
			/// specified key and initialization vector.
			/// </summary>
			/// <param name="pToDecrypt">Data to decrypt.</param>
			/// <param name="key">The key to use for the decryption.</param>
            /// <param name="IV">The initialization vector to use for the decryption.</param>
            /// <remarks>This Decrypt method does not initialize the Key and IV.
            /// You need to do that yourself.</remarks>
            /// <returns></returns>
			public static String Decrypt(string pToDecrypt, byte[] key, byte[] IV)
			{
				// Input must be Base64 as produced by Encrypt. A wrong key or IV can throw
				// CryptographicException at FlushFinalBlock or yield garbled text.
				byte[] inputByteArray = Convert.FromBase64String( pToDecrypt );

				using (RC2CryptoServiceProvider AES = new RC2CryptoServiceProvider())
				{
					ICryptoTransform decrypto = AES.CreateDecryptor( key, IV ); 

					MemoryStream ms = new MemoryStream();
					using (CryptoStream cs = new CryptoStream( ms, decrypto, CryptoStreamMode.Write ))
					{
						cs.Write( inputByteArray, 0, inputByteArray.Length );
						cs.FlushFinalBlock();
		                cs.Close();
					}

					string ret = Encoding.UTF8.GetString( ms.ToArray() ); 

					ms.Close();
					return  ret;
				}
			}


		}
}
