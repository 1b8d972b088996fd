/*
 * Checks how Mars parses scanner parameter listings and how it reads image packets received from
 * the device. GetScnPrms gets one listing line at a time and is checked against both the normal
 * and the OCR item tables, with the filled array fed back in on each pass. The header readers and
 * GetImgData get buffers built from Constants.Common.RECEIVESIZE in which byte 0 is not part of
 * the data. GetBitmap's output length is checked for each size code.
 */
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
            // Both tables see every line, and each line only sets slots whose item it matches.
            // "industrial.omc" has no '=' and still sets an OCR slot.
            foreach (string line in new[] { "SEPA=3", "IPPORT2=27110", "MVMODE=1", "OCRENA=2,1", "OCRAREA=2,100,200,300,400", "industrial.omc" })
            {
                normal = Mars.GetScnPrms(line, normalItems, sr, normal);
                ocr = Mars.GetScnPrms(line, ocrItems, sr, ocr);
            }

            // SEPA's value goes into slot 15 of the normal array, and IPPORT2's value goes into
            // the PORTIMG slot.
            Assert.Equal("3", normal[15]);
            Assert.Equal("27110", normal[(int)MyArray.NORMAL.PORTIMG]);
            Assert.Equal("1", ocr[0]);
            Assert.Equal("1", ocr[2]);
            // OCRAREA keeps its last four numbers as one comma-joined string, without the leading
            // 2.
            Assert.Equal("100,200,300,400", ocr[6]);
            // Only the text after the dot of the file name is stored.
            Assert.Equal("omc", ocr[48]);

            // The copy is cloned so the comparison still holds if GetScnPrms returns the same
            // array it was given. An unknown item must leave every slot unchanged.
            string[] before = (string[])ocr.Clone();
            Assert.Equal(before, Mars.GetScnPrms("UNKNOWN=5", ocrItems, sr, ocr));
        }

        [Fact]
        public void HeaderReadsFollowTheOneByteShift()
        {
            // Each field sits one byte later than in a BMP header: 'B','M' at 1–2, the file size
            // at 3, the pixel offset at 11, the width at 19 and the height at 23.
            byte[] chunk = new byte[Constants.Common.RECEIVESIZE];
            chunk[1] = 0x42;
            chunk[2] = 0x4D;
            Put(chunk, 3, 2305078);
            Put(chunk, 11, 1078);
            Put(chunk, 19, 1920);
            Put(chunk, 23, 1200);

            Assert.Equal(2305078, Mars.Read_head2(chunk));
            Assert.Equal(1078, Mars.Read_offset(chunk));
            Assert.Equal(new System.Windows.Size(1920, 1200), Mars.Read_size(chunk));

            chunk[1] = 0;
            // Once the 'B' is cleared, Read_head2 returns 0 instead of the size.
            Assert.Equal(0, Mars.Read_head2(chunk));
        }

        [Fact]
        public void GetImgDataSkipsTheLeadingByteOfEachPacket()
        {
            byte[] received = new byte[Constants.Common.RECEIVESIZE * 3];
            for (int i = 0; i < received.Length; i++)
            {
                // Each byte holds i % 7, so the tests can tell which position a copied byte came
                // from.
                received[i] = (byte)(i % 7);
            }

            byte[] image = Mars.GetImgData(received, 1078);

            // With offset 1078 the image starts at received[1079], which is the offset plus the
            // single leading byte.
            Assert.Equal(received[1079], image[0]);
            Assert.Equal(received[1279], image[200]);
            // The jump from 1279 to 1281 shows that byte 1280 is skipped as a packet's leading
            // byte.
            Assert.Equal(received[1281], image[201]);
        }

        [Theory]
        [InlineData("o1", 1920 * 1200 + 1078)]
        [InlineData("o2", 960 * 600 + 1078)]
        [InlineData("o3", 480 * 300 + 1078)]
        [InlineData("o4", 240 * 150 + 1078)]
        public void GetBitmapLengthFollowsImageSize(string size, int length)
        {
            // Each step from o1 to o4 halves both width and height, and the length is always the
            // pixel count plus 1078.
            Assert.Equal(length, Mars.GetBitmap(new byte[2304000 + 3840], size).Length);
        }

        private static void Put(byte[] buffer, int index, int value)
        {
            // Copies the four bytes BitConverter gives for value into buffer, starting at index.
            System.BitConverter.GetBytes(value).CopyTo(buffer, index);
        }
    }
}
