/*
 * Round-trips data through the RC2, RC4, SHA and Shift helpers, and checks RC4 and SHA against
 * fixed known outputs.
 */
using System.Text;
using Obnoza.FC.Security;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void RC2RoundTripsWithKeyAndIV()
        {
            // A 16-byte key and an 8-byte IV, the IV matching RC2's 8-byte block.
            byte[] key = Encoding.ASCII.GetBytes("0123456789abcdef");
            byte[] iv = Encoding.ASCII.GetBytes("ivector8");
            string secret = RC2.Encrypt("明文 text", key, iv);
            Assert.NotEqual("明文 text", secret);
            Assert.Equal("明文 text", RC2.Decrypt(secret, key, iv));
        }

        [Fact]
        public void RC4RoundTripsAndPassesNullThrough()
        {
            byte[] data = Encoding.UTF8.GetBytes("Plaintext");
            byte[] secret = RC4Crypto.RC4.Encrypt(data, "Key");
            // The cipher bytes in hex, without dashes, must equal this fixed known answer.
            Assert.Equal("BB0182FFD28F12DDDD", System.BitConverter.ToString(secret).Replace("-", ""));
            Assert.Equal(data, RC4Crypto.RC4.Decrypt(secret, "Key"));
            // Null data, a null key or an empty key each give null instead of throwing.
            Assert.Null(RC4Crypto.RC4.Encrypt(null, "Key"));
            Assert.Null(RC4Crypto.RC4.Encrypt(data, null));
            Assert.Null(RC4Crypto.RC4.Encrypt(data, ""));
        }

        [Fact]
        public void SHAEncryptIsBase64OfSHA256()
        {
            Assert.Equal("ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=", SHA.Encrypt("abc"));
        }

        [Fact]
        public void ShiftMovesEachCharacterByOne()
        {
            // Each character moves up by one code point, so H becomes I, A becomes B and L becomes
            // M; Decrypt moves each one back.
            Assert.Equal("IBM", Shift.Encrypt("HAL"));
            Assert.Equal("HAL", Shift.Decrypt("IBM"));
            Assert.Equal("中文", Shift.Decrypt(Shift.Encrypt("中文")));
        }
    }
}
