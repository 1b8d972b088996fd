using Xunit;

namespace ViT.Tests
{
    public class MyCSVTests
    {
        [Fact]
        public void SeparateStringDropsLineEndsAndNulAndKeepsEmptyFields()
        {
            string[] fields = MyCSV.SeparateString("1,,品名 A\0,\r\n", ",");

            Assert.Equal(new[] { "1", "", "品名 A", "" }, fields);
        }
    }
}
