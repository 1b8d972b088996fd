using System.IO;
using Xunit;

namespace ViT.Tests
{
    public class MarsTests
    {
        [Fact]
        public void GetScnPrmsFillsNormalAndOcrSlotsFromListing()
        {
            string[] normalItems = Mars.SetNormalPrmItems(Constants.Common.NORMAL_PARAMS_NUM);
            string[] ocrItems = Mars.SetOcrPrmItems(Constants.Common.OCR_PARAMS_NUM);
            string[] normal = new string[Constants.Common.NORMAL_PARAMS_NUM];
            string[] ocr = new string[Constants.Common.OCR_PARAMS_NUM];
            StringReader sr = new StringReader("");
            foreach (string line in new[] { "SEPA=3", "IPPORT2=27110", "OCRAREA=2,100,200,300,400", "industrial.omc" })
            {
                normal = Mars.GetScnPrms(line, normalItems, sr, normal);
                ocr = Mars.GetScnPrms(line, ocrItems, sr, ocr);
            }

            Assert.Equal("3", normal[15]);
            Assert.Equal("27110", normal[(int)MyArray.NORMAL.PORTIMG]);
            Assert.Equal("100,200,300,400", ocr[6]);
            Assert.Equal("omc", ocr[48]);
        }

        [Theory]
        [InlineData("o1", 1920 * 1200 + 1078)]
        [InlineData("o2", 960 * 600 + 1078)]
        [InlineData("o3", 480 * 300 + 1078)]
        [InlineData("o4", 240 * 150 + 1078)]
        public void GetBitmapLengthFollowsImageSize(string size, int length)
        {
            Assert.Equal(length, Mars.GetBitmap(new byte[2304000 + 3840], size).Length);
        }
    }
}
