using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Telegreeting.Utils
{
    /// <summary>
    /// DES (CBC) encryption of short texts such as device passwords, as Base64 text
    /// </summary>
    public static class Encrypt
    {
        private static readonly byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        /// <summary>
        /// Encrypts text with an 8-character key
        /// </summary>
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            byte[] input = Encoding.UTF8.GetBytes(encryptString);
            return Convert.ToBase64String(Transform(input, encryptKey, true));
        }

        /// <summary>
        /// Decrypts text made by EncryptDES with the same key
        /// </summary>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            byte[] input = Convert.FromBase64String(decryptString);
            return Encoding.UTF8.GetString(Transform(input, decryptKey, false));
        }

        private static byte[] Transform(byte[] input, string key, bool encrypt)
        {
            using (DES des = DES.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(key.Substring(0, 8));
                ICryptoTransform transform = encrypt ? des.CreateEncryptor(rgbKey, IV) : des.CreateDecryptor(rgbKey, IV);
                using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                    cs.FlushFinalBlock();
                }
                return ms.ToArray();
            }
        }
    }
}
