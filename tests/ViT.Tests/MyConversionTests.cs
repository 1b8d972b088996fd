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
            Assert.Equal(command.Length + 1, sent.Length);
            Assert.Equal(command, sent.Take(command.Length));
            Assert.Equal(0x0D, sent[sent.Length - 1]);
        }
    }
}
