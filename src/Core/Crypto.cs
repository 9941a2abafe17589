/*
 * Encrypts and decrypts strings with AES (Rijndael with 128-bit block and key) in CBC mode with
 * PKCS7 padding, using fixed key and IV constants. Decrypt only reverses strings made by Encrypt,
 * since both share these settings and the same text encoding.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Text;

namespace Core
{
    public static class Crypto
    {
        private const string AesIV = "AES_IV_16_BYTES!";
        private const string AesKey = "AES_KEY_16BYTES!";

        /// <summary>
        /// 暗号化
        /// </summary>
        public static string Encrypt(string text)
        {
            var csp = new RijndaelManaged();
            csp.BlockSize = 128;
            csp.KeySize = 128;
            csp.IV = Encoding.UTF8.GetBytes(AesIV);
            csp.Key = Encoding.UTF8.GetBytes(AesKey);
            csp.Mode = CipherMode.CBC;
            csp.Padding = PaddingMode.PKCS7;

            // Text is taken as UTF-16 bytes via Encoding.Unicode, and Decrypt must read them back
            // the same way.
            var src = Encoding.Unicode.GetBytes(text);

            using (var encryptor = csp.CreateEncryptor())
            {
                var dest = encryptor.TransformFinalBlock(src, 0, src.Length);
                // Base64 makes the binary ciphertext storable as a string.
                return Convert.ToBase64String(dest);
            }
        }

        /// <summary>
        /// 復号化
        /// </summary>
        public static string Decrypt(string text)
        {
            var csp = new RijndaelManaged();
            csp.BlockSize = 128;
            csp.KeySize = 128;
            csp.IV = Encoding.UTF8.GetBytes(AesIV);
            csp.Key = Encoding.UTF8.GetBytes(AesKey);
            csp.Mode = CipherMode.CBC;
            csp.Padding = PaddingMode.PKCS7;

            // Input that isn't Base64 throws FormatException here; a wrong ciphertext or bad
            // padding fails later in TransformFinalBlock.
            var src = Convert.FromBase64String(text);
            using (var decryptor = csp.CreateDecryptor())
            {
                var dest = decryptor.TransformFinalBlock(src, 0, src.Length);
                return Encoding.Unicode.GetString(dest);
            }
        }
    }
}
