/*
 * Encrypts and decrypts UTF-8 text with AES and PKCS7 padding, with the ciphertext carried as
 * Base64. Both directions build their cipher through Create, so the same key and iv must be used
 * on each side.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace tts.Utils
{
    /// <summary>
    /// AES-128 加解密（16 位密钥；向量为空时用 ECB，否则 CBC），密文为 Base64
    /// </summary>
    public class AesUtil
    {
        public static string Encrypt(string text, string key, string iv)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (Aes aes = Create(key, iv))
            using (ICryptoTransform transform = aes.CreateEncryptor())
            {
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt(string text, string key, string iv)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Create(key, iv))
            using (ICryptoTransform transform = aes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes Create(string key, string iv)
        {
            Aes aes = Aes.Create();
            // The key is the UTF-8 bytes of the string, so their count must be a valid AES key
            // length; a 16-character ASCII key gives 16 bytes.
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.Padding = PaddingMode.PKCS7;
            // An empty iv selects ECB and leaves IV unset; any other iv selects CBC and must
            // encode to 16 bytes.
            aes.Mode = iv == "" ? CipherMode.ECB : CipherMode.CBC;
            if (iv != "")
            {
                aes.IV = Encoding.UTF8.GetBytes(iv);
            }
            return aes;
        }
    }
}
