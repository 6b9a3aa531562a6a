using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MPlayer_FormVer.DataProcessing
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using System.IO;


    public static class HashUtil
    {
        /// <summary>
        /// This array is never filled, so every encryption uses the same IV.
        /// </summary>
        private static readonly byte[] ivBytes = new byte[16];
        private static readonly string PASSWORD = "YOUR_HASH_PASSWORD";

        /// <summary>
        /// The hex text is 64 characters. PKCS7 padding adds a full block, giving 80 bytes of
        /// ciphertext and 108 Base64 characters.
        /// </summary>
        public static string getHash(FileInfo file)
        {
            string hash;

            using SHA256 mySHA256 = new SHA256CryptoServiceProvider();
            byte[] fileHash = null;
            using (FileStream readStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                fileHash = mySHA256.ComputeHash(readStream);
            }

            hash = BitConverter.ToString(fileHash).Replace("-", string.Empty).ToLower();
            return encrypt(PASSWORD, hash);
        }

        // SHA256ハッシュを取得
        private static byte[] getSHA256(string message)
        {
            using SHA256 mySHA256 = new SHA256CryptoServiceProvider();
            Encoding enc = new UTF8Encoding(true, true);
            return mySHA256.ComputeHash(enc.GetBytes(message));
        }

        // AES暗号化
        private static string encrypt(string password, string message)
        {
            Encoding enc = new UTF8Encoding(true, true);
            using AesManaged aes = new AesManaged();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            aes.IV = ivBytes;
            // SHA-256 gives 32 bytes, so the cipher runs as AES-256.
            aes.Key = getSHA256(password);

            string encStr = string.Empty;

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    byte[] messageBytes = enc.GetBytes(message);
                    csEncrypt.Write(messageBytes, 0, messageBytes.Length);
                    // Closing the stream flushes the final padded block before the buffer is read.
                    // MemoryStream.ToArray still works after the stream is closed.
                    csEncrypt.Close();
                    encStr = Convert.ToBase64String(msEncrypt.ToArray(), Base64FormattingOptions.None);
                }
            }

            return encStr;
        }
    }
}
