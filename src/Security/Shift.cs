/*
 * Encrypt adds one to every UTF-16 code unit of the input and Decrypt subtracts one, so Decrypt
 * undoes Encrypt; for example, "abc" becomes "bcd" and back.
 */
namespace Obnoza.FC.Security
{
    public sealed class Shift
    {
        public static string Encrypt(string Input)
        {
            try
            {
                string result = "";
                int iTmp;
                char[] Temp = Input.ToCharArray();
                for (int i = 0; i < Temp.Length; i++)
                {
                    iTmp = Temp[i];
                    iTmp += 1;
                    // In the default unchecked context, U+FFFF wraps to U+0000 here, and Decrypt
                    // turns U+0000 back into U+FFFF, so the round trip stays exact.
                    Temp[i] = (char)(iTmp);
                    result += Temp[i];
                }
                return result;
            }
            catch
            {
                return Input.ToString();
            }
        }

        public static string Decrypt(string Input)
        {
            try
            {
                string result = "";
                int iTmp;
                char[] Temp = Input.ToCharArray();
                for (int i = 0; i < Temp.Length; i++)
                {
                    iTmp = Temp[i];
                    iTmp -= 1;
                    // This mirrors Encrypt's step; a string that never went through Encrypt still
                    // comes out shifted down by one.
                    Temp[i] = (char)(iTmp);
                    result += Temp[i];
                }
                return result;
            }
            catch
            {
                return Input.ToString();
            }
        }
    }
}
