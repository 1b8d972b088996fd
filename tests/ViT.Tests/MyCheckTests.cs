/*
 * Checks how MyCheck extracts the text after a path separator and trims a numeric string.
 */
using Xunit;

namespace ViT.Tests
{
    public class MyCheckTests
    {
        [Fact]
        public void CheckRemainDataGivesTheLastSegmentInOrder()
        {
            Assert.Equal("bc", MyCheck.CheckRemainData("a\\bc"));
            Assert.Equal("abc", MyCheck.CheckRemainData("abc"));
            // The result is the text after the last backslash: the whole string when there is
            // none, and empty when the backslash comes last.
            Assert.Equal("", MyCheck.CheckRemainData("a\\"));
        }

        [Fact]
        public void CheckStringIsDoubleKeepsTheDecimalPoint()
        {
            // Trailing non-numeric characters are dropped, and the decimal point survives.
            Assert.Equal("1.5", MyCheck.CheckStringIsDouble("1.5x"));
            Assert.Equal("2.5", MyCheck.CheckStringIsDouble("2.5"));
        }
    }
}
