/*
 * Checks MyConversion's encoding of commands to send, its text-to-byte parsing, its colour-to-gray
 * conversion and its boolean parsing.
 */
using System.Linq;
using System.Text;
using Xunit;

namespace ViT.Tests
{
    public class MyConversionTests
    {
        [Fact]
        public void ConvertSendDataEncodesShiftJisCommandAndCrTerminator()
        {
            byte[] sent = MyConversion.ConvertSendData(Constants.Common.HEAD, "OCREXP=1,ＡＢ", Constants.Common.TERM, Constants.Common.CHARACER_TYPE);

            byte[] command = Encoding.GetEncoding("shift-jis").GetBytes("OCREXP=1,ＡＢ");
            // The full-width letters take two Shift_JIS bytes each. The length check shows HEAD
            // adds no bytes and TERM adds exactly one.
            Assert.Equal(command.Length + 1, sent.Length);
            Assert.Equal(command, sent.Take(command.Length));
            Assert.Equal(0x0D, sent[sent.Length - 1]);
        }

        [Fact]
        public void ConvertSendDataReadsOtherTypesAsHexPairs()
        {
            // For any type other than the character type, head, body and terminator are each read
            // as hex pairs in either case, then joined in order.
            Assert.Equal(new byte[] { 0x02, 0x41, 0x1F, 0x0D }, MyConversion.ConvertSendData("02", "411f", "0D", "hex"));
        }

        [Fact]
        public void BadHexOrDecimalTextGivesNull()
        {
            Assert.Null(MyConversion.StringToBinary("1G", "hex"));
            Assert.Null(MyConversion.StringToBinary("1x", "dec"));
            // "dec" reads two decimal digits per byte, so "1234" becomes 12 and 34.
            Assert.Equal(new byte[] { 12, 34 }, MyConversion.StringToBinary("1234", "dec"));
            // A head with an odd digit count, or an odd-length body, makes the whole result null.
            Assert.Null(MyConversion.ConvertSendData("0", "411f", "0D", "hex"));
            Assert.Null(MyConversion.ConvertSendData("", "411", "0D", "hex"));
        }

        [Fact]
        public void Byte24bitTo8bitWeighsBlueGreenRedInThatOrder()
        {
            // Two pixels in blue, green, red order: the first is pure blue, the second pure red.
            byte[] blueThenRed = { 255, 0, 0, 0, 0, 255 };

            // At full intensity, blue contributes 28 and red 76, so swapping the channel order
            // would change the output.
            Assert.Equal(new byte[] { 28, 76 }, MyConversion.Byte24bitTo8bit(blueThenRed, 2, 1));
        }

        [Fact]
        public void StrToBoolAcceptsTrueTextsAndReversesOnRequest()
        {
            Assert.True(MyConversion.StrToBool("True"));
            Assert.True(MyConversion.StrToBool("1"));
            Assert.False(MyConversion.StrToBool("False"));
            Assert.False(MyConversion.StrToBool(null));
            Assert.False(MyConversion.StrToBool("true", true));
            // The second argument reverses the result, so "true" gives false and "0" gives true.
            Assert.True(MyConversion.StrToBool("0", true));
        }
    }
}
