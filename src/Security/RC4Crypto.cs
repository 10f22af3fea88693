/*
 * Implements the RC4 stream cipher: GetKey runs the key schedule over the password bytes into a
 * 256-entry box, and Encrypt generates the keystream from it, XORing each keystream byte with one
 * data byte. XOR undoes itself, so Decrypt just calls Encrypt with the same password. A shared
 * static instance is exposed as RC4.
 */
using System.Text;

namespace Obnoza.FC.Security
{
    public class RC4Crypto : CryptoBase
    {
        public static RC4Crypto RC4 = new RC4Crypto();

        //公共的方法
        public override byte[] Encrypt(byte[] data, string pass)
        {
            // Null data or a null or empty password gives null rather than an exception.
            if (data == null || string.IsNullOrEmpty(pass))
                return null;

            byte[] output = new byte[data.Length];

            long i = 0;
            long j = 0;
            // A fresh box is built on every call, so each message starts the keystream from its
            // beginning.
            byte[] mBox = GetKey(Encode.GetBytes(pass), 256);

            // 加密
            for (long offset = 0; offset < data.Length; offset++)
            {
                i = (i + 1) % mBox.Length;
                j = (j + mBox[i]) % mBox.Length;

                byte temp = mBox[i];
                mBox[i] = mBox[j];
                mBox[j] = temp;

                byte a = data[offset];

                byte b = mBox[(mBox[i] + mBox[j]) % mBox.Length];

                output[offset] = (byte)(a ^ b);

            }

            return output;
        }

        //公共的方法
        public override byte[] Decrypt(byte[] data, string pass)
        {
            return Encrypt(data, pass);
        }


        //生成密匙流
        private static byte[] GetKey(byte[] pass, int kLen)
        {
            byte[] mBox = new byte[kLen];

            // 初始化密匙
            long i = 0;
            for (i = 0; i < kLen; i++)
            {
                mBox[i] = (byte)i;
            }

            long j = 0;
            for (i = 0; i < kLen; i++)
            {
                j = (j + mBox[i] + pass[i % pass.Length]) % kLen;
                byte temp = mBox[i];
                mBox[i] = mBox[j];
                mBox[j] = temp;
            }

            return mBox;
        }



    }
}
