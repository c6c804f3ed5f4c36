/*
 * Encrypts and decrypts UTF-8 text with DES, with the ciphertext carried as Base64. The same key
 * bytes serve as both key and IV, so the key string must encode to exactly 8 bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace tts.Utils
{
    /// <summary>
    /// DES 加解密（8 位密钥同时作为向量），密文为 Base64
    /// </summary>
    public class DesUtil
    {
        public static string Encrypt(string text, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(Transform(data, key, true));
        }

        public static string Decrypt(string text, string key)
        {
            byte[] data = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(Transform(data, key, false));
        }

        private static byte[] Transform(byte[] data, string key, bool encrypt)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so decrypting
                // with a different key or IV fails or yields garbage.
                ICryptoTransform transform = encrypt ? des.CreateEncryptor(keyBytes, keyBytes) : des.CreateDecryptor(keyBytes, keyBytes);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                    {
                        cs.Write(data, 0, data.Length);
                    }
                    // The CryptoStream is disposed before ToArray, which writes the final padded
                    // block; reading the stream any earlier would lose the last block.
                    return ms.ToArray();
                }
            }
        }
    }
}
