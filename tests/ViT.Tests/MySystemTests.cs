/*
 * Checks that MySubString takes a given length from a start index, and clamps a length past the
 * end instead of failing.
 */
using Xunit;

namespace ViT.Tests
{
    public class MySystemTests
    {
        [Fact]
        public void MySubStringCutsLengthFromStart()
        {
            Assert.Equal("cde", MySystem.MySubString("abcdef", 2, 3));
            Assert.Equal("cdef", MySystem.MySubString("abcdef", 2, 10));
        }
    }
}
