using System;

namespace Obnoza.FC.Classes
{
    public sealed class MathUtil
    {
        /// <summary>
        /// 十进制转二进制
        /// </summary>
        /// <param name="dec">十进制数</param>
        /// <returns></returns>
        public static string DecToBin(int dec)
        {
            // Negative input is written in 32-bit two's complement form, so -1 becomes 32 ones
            // rather than "-1".
            return Convert.ToString(dec, 2);
        }

        /// <summary>
        /// 二进制转十进制
        /// </summary>
        /// <param name="bin">二进制数</param>
        /// <returns></returns>
        public static int BinToDec(string bin)
        {
            // Accepts at most 32 digits. A 32-digit string starting with 1 reads back as a
            // negative int.
            return Convert.ToInt32(bin, 2);
        }

        /// <summary>
        /// 十进制转八进制
        /// </summary>
        /// <param name="dec">十进制数</param>
        /// <returns></returns>
        public static string DecToOct(int dec)
        {
            return Convert.ToString(dec, 8);
        }

        /// <summary>
        /// 八进制转十进制
        /// </summary>
        /// <param name="oct">八进制数</param>
        /// <returns></returns>
        public static int OctToDec(string oct)
        {
            return Convert.ToInt32(oct, 8);
        }

        /// <summary>
        /// 十进制转十六进制
        /// </summary>
        /// <param name="dec">十进制数</param>
        /// <returns></returns>
        public static string DecToHex(int dec)
        {
            // Letters come out lowercase, for example 255 gives "ff".
            return Convert.ToString(dec, 16);
        }

        /// <summary>
        /// 十六进制转十进制
        /// </summary>
        /// <param name="hex">十六进制数</param>
        /// <returns></returns>
        public static int HexToDec(string hex)
        {
            // Text that is not hex, or that needs more than 32 bits, throws instead of returning a
            // value.
            return Convert.ToInt32(hex, 16);
        }

    }
}
