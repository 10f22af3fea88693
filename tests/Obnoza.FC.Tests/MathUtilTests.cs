/*
 * Checks that MathUtil turns integers into binary, octal and hex strings and back; hex comes out
 * in lower case, while upper-case hex input still parses.
 */
using Obnoza.FC.Classes;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class MathUtilTests
    {
        [Fact]
        public void ConvertsBetweenDecimalAndOtherBases()
        {
            Assert.Equal("1010", MathUtil.DecToBin(10));
            Assert.Equal(10, MathUtil.BinToDec("1010"));
            Assert.Equal("17", MathUtil.DecToOct(15));
            Assert.Equal(15, MathUtil.OctToDec("17"));
            Assert.Equal("ff", MathUtil.DecToHex(255));
            Assert.Equal(255, MathUtil.HexToDec("FF"));
        }
    }
}
