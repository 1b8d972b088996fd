/*
 * Checks MySave against the ViT assembly itself. ReadResorceTxt must return exactly the bytes of
 * an embedded resource. The private sortListbyTime is reached through reflection and must reorder
 * files by the timestamp in their names.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace ViT.Tests
{
    public class MySaveTests
    {
        [Fact]
        public void ReadResorceTxtGivesTheResourceBytes()
        {
            Assembly vit = typeof(MySave).Assembly;
            // Uses the first embedded resource, so the assembly needs at least one.
            string name = vit.GetManifestResourceNames()[0];
            byte[] expected;
            using (Stream stream = vit.GetManifestResourceStream(name))
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                expected = copy.ToArray();
            }

            Assert.Equal(expected, MySave.ReadResorceTxt(name));
        }

        [Fact]
        public void SortByTimeKeepsEveryFileOnce()
        {
            List<FileInfo> files = new List<FileInfo>
            {
                new FileInfo("b.bmp"),
                new FileInfo("2024年01月02日10時20分30秒.bmp"),
                new FileInfo("a.bmp"),
                new FileInfo("2023年12月31日23時59分59秒.bmp"),
            };
            // The method is private static, so a rename or signature change makes GetMethod return
            // null and the test fail.
            MethodInfo sort = typeof(MySave).GetMethod("sortListbyTime", BindingFlags.NonPublic | BindingFlags.Static);

            List<FileInfo> sorted = (List<FileInfo>)sort.Invoke(null, new object[] { files });

            // Files whose names are not timestamps come first in their original order. Timestamped
            // files follow, oldest first.
            Assert.Equal(new[] { files[0], files[2], files[3], files[1] }, sorted);
        }
    }
}
