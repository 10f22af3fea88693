/*
 * Console demo that prints one result from each of several library helpers: number base
 * conversion, MIME lookup, size formatting, two Encrypt methods, binary search and substring. Each
 * line is printed in code order and no result is checked. ToArray copies a StringDS into a char
 * array through GetLength and the indexer, so the substring can be printed as an ordinary string.
 */
using System;
using Obnoza.FC.Classes;
using Obnoza.FC.DS;
using Obnoza.FC.Security;

namespace Obnoza.FC.Example
{
    internal static class Program
    {
        private static void Main()
        {
            Console.WriteLine("DecToHex(255)          = " + MathUtil.DecToHex(255));
            Console.WriteLine("BinToDec(\"101010\")     = " + MathUtil.BinToDec("101010"));
            Console.WriteLine("GetMimeType(\"a.pdf\")   = " + FileUtil.GetMimeType("a.pdf"));
            Console.WriteLine("GetFormatFileLengthString(1572864) = " + FileUtil.GetFormatFileLengthString(1572864));
            Console.WriteLine("SHA.Encrypt(\"abc\")     = " + SHA.Encrypt("abc"));
            Console.WriteLine("Shift.Encrypt(\"HAL\")   = " + Shift.Encrypt("HAL"));
            Console.WriteLine("BinarySearch 7 in {1,3,7,7,9} = " + ListDS.BinarySearch(new[] { 1, 3, 7, 7, 9 }, 7));
            StringDS s = new StringDS("hello".ToCharArray());
            Console.WriteLine("\"hello\".SubString(1,3) = " + new string(ToArray(s.SubString(1, 3))));
        }

        private static char[] ToArray(StringDS s)
        {
            char[] chars = new char[s.GetLength()];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = s[i];
            }
            return chars;
        }
    }
}
