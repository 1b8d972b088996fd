/*
 * Checks that MyCSV splits one CSV line and copies a single column out of a 2-D table.
 */
using Xunit;

namespace ViT.Tests
{
    public class MyCSVTests
    {
        [Fact]
        public void SeparateStringDropsLineEndsAndNulAndKeepsEmptyFields()
        {
            string[] fields = MyCSV.SeparateString("1,,品名 A\0,\r\n", ",");

            // The NUL and the line end are removed, the empty middle field stays, and the trailing
            // comma yields a final empty field.
            Assert.Equal(new[] { "1", "", "品名 A", "" }, fields);
        }

        [Fact]
        public void String2dimTo1dimTakesOneColumnFromTheStartRow()
        {
            string[,] lines = new string[5, 4];
            for (int row = 0; row < 5; row++)
            {
                lines[row, 1] = "r" + row;
            }

            // Starting at row 2 of a 5-row table gives rows 2, 3 and 4 of column 1.
            Assert.Equal(new[] { "r2", "r3", "r4" }, MyCSV.String2dimTo1dim(lines, 1, 2));
        }
    }
}
