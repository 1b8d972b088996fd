/*
 * Encrypts a file under a newly generated Rijndael key and IV, which are handed back through out
 * parameters, and decrypts such a file when given the same pair. Both methods stream the data
 * through a CryptoStream in 1024-byte chunks.
 */
using System.Security.Cryptography;
using System.IO;

namespace ViT.Class
{
    class Password
    {
        public static void EncryptFile(string sourceFile, string destFile, out byte[] key, out byte[] iv)
        {
            // A new RijndaelManaged instance generates a random key and IV. The caller must keep
            // both, because DecryptFile cannot recover them.
            RijndaelManaged aes = new RijndaelManaged();
            key = aes.Key;
            iv  = aes.IV;

            FileStream stdW = new FileStream(destFile, FileMode.Create, FileAccess.Write);
            ICryptoTransform encryptTransform = aes.CreateEncryptor();
            CryptoStream cryptStreamW = new CryptoStream(stdW, encryptTransform, CryptoStreamMode.Write);

            int readBytes;
            byte[] line = new byte[1024];

            FileStream stdR = new FileStream(sourceFile, FileMode.Open, FileAccess.Read);
            while ((readBytes = stdR.Read(line, 0, line.Length)) > 0)
            {
                cryptStreamW.Write(line, 0, readBytes);
            }

            stdR.Close();
            // Closing the CryptoStream writes the final padded block, so it must come before the
            // file stream closes. With PKCS7 padding, a 1000-byte input gives 1008 bytes.
            cryptStreamW.Close();

            encryptTransform.Dispose();
            stdW.Close();
        }

        public static void DecryptFile(string sourceFile, string destFile, byte[] key, byte[] iv)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.Key = key;
            aes.IV  = iv;

            FileStream stdR = new FileStream(sourceFile, FileMode.Open, FileAccess.Read);
            ICryptoTransform decryptTransform = aes.CreateDecryptor();
            CryptoStream cryptStreamR = new CryptoStream(stdR, decryptTransform, CryptoStreamMode.Read);

            FileStream stdW = new FileStream(destFile, FileMode.Create, FileAccess.Write);

            int readBytes;
            byte[] line = new byte[1024];

            // Reading through the CryptoStream strips the padding from the final block.
            while ((readBytes = cryptStreamR.Read(line, 0, line.Length)) > 0)
            {
                stdW.Write(line, 0, readBytes);
            }

            stdW.Close();
            cryptStreamR.Close();

            decryptTransform.Dispose();
            stdR.Close();
        }
    }
}
