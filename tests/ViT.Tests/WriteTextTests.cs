/*
 * Checks how WriteText appends Shift_JIS lines with an optional time prefix, and how it builds a
 * dated log folder path.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace ViT.Tests
{
    public class WriteTextTests
    {
        [Fact]
        public void WriteStringAppendsShiftJisWithTimeStampPrefix()
        {
            string path = Path.GetTempFileName();
            try
            {
                WriteText.WriteString(path, "時刻,シンボル\r\n", "");
                // An empty prefix writes the line as given, while a non-empty prefix is joined to
                // the line by a comma. Both calls append to the same file.
                WriteText.WriteString(path, "ABC,読取\r\n", "10時5分3.1秒");

                string text = File.ReadAllText(path, Encoding.GetEncoding("shift-jis"));
                Assert.Equal("時刻,シンボル\r\n10時5分3.1秒,ABC,読取\r\n", text);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LogFolderIsTheDatedFolderInsideTheLogPath()
        {
            // Builds the date stamp in the same year, month and day format that GetTimeStamp must
            // return.
            string stamp = DateTime.Now.ToString("yyyy年MM月dd日");

            Assert.Equal(stamp, WriteText.GetTimeStamp());
            // directoryConsistency turns forward slashes into backslashes and adds a trailing one.
            // AddNowTime then appends the dated folder and another backslash.
            Assert.Equal("C:\\logs\\" + stamp + "\\", WriteText.AddNowTime(MyCheck.directoryConsistency("C:/logs")));
            // An empty path becomes the current-directory form ".\".
            Assert.Equal(".\\" + stamp + "\\", WriteText.AddNowTime(MyCheck.directoryConsistency("")));
        }
    }
}
