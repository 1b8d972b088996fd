/*
 * Checks that GetTargetIndexInBytes searches a byte array for a marker and returns the index just
 * past the marker's end.
 */
using System.Text;
using Xunit;

namespace ViT.Tests
{
    public class MyCommonTests
    {
        [Fact]
        public void GetTargetIndexInBytesGivesTheIndexAfterTheImageMarker()
        {
            byte[] marker = Encoding.ASCII.GetBytes("IMG\r");

            Assert.Equal(4, MyCommon.GetTargetIndexInBytes(Encoding.ASCII.GetBytes("IMG\r1234"), marker));
            // The marker found at 3 with length 4 gives 7. A space in place of the CR means no
            // match and -1. A marker at the very end still gives its end index, 6.
            Assert.Equal(7, MyCommon.GetTargetIndexInBytes(Encoding.ASCII.GetBytes("abcIMG\r1234"), marker));
            Assert.Equal(-1, MyCommon.GetTargetIndexInBytes(Encoding.ASCII.GetBytes("IMG 1234"), marker));
            Assert.Equal(6, MyCommon.GetTargetIndexInBytes(Encoding.ASCII.GetBytes("abIMG\r"), marker));
        }
    }
}
