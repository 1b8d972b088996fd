/*
 * Round-trips a file through Password.EncryptFile and DecryptFile in a fresh temporary folder.
 * EncryptFile hands back the key and IV through out parameters, and DecryptFile needs both to
 * restore the bytes.
 */
using System.IO;
using System.Linq;
using ViT.Class;
using Xunit;

namespace ViT.Tests
{
    public class PasswordTests
    {
        [Fact]
        public void DecryptWithTheReturnedKeyGivesTheFileBackAndAnotherKeyDoesNot()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // 3000 bytes cycling through 0–255, long enough to span many cipher blocks.
                byte[] original = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
                File.WriteAllBytes(Path.Combine(dir, "plain"), original);
                byte[] key;
                byte[] iv;

                Password.EncryptFile(Path.Combine(dir, "plain"), Path.Combine(dir, "cipher"), out key, out iv);
                // Take limits the comparison to the original's length, since the cipher file can
                // be longer.
                Assert.NotEqual(original, File.ReadAllBytes(Path.Combine(dir, "cipher")).Take(original.Length));
                Password.DecryptFile(Path.Combine(dir, "cipher"), Path.Combine(dir, "back"), key, iv);
                Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "back")));

                // Flips every bit of the first key byte.
                key[0] ^= 0xFF;
                // A wrong key may throw CryptographicException or may produce different bytes, and
                // the test accepts either.
                try
                {
                    Password.DecryptFile(Path.Combine(dir, "cipher"), Path.Combine(dir, "wrong"), key, iv);
                    Assert.NotEqual(original, File.ReadAllBytes(Path.Combine(dir, "wrong")));
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                }
            }
            finally
            {
                // Removes the folder and everything in it, even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
