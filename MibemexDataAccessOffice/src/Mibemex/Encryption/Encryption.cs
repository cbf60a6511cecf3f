/*
 * Encrypt and Decrypt share one key derived once in the static constructor, so Decrypt reads any
 * value Encrypt produced in any run. A fresh IV leads each output, so the same text encrypts
 * differently each time.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Mibemex.Encryption
{
    /// <summary>
    /// AES-256 for the program's own settings: the key is derived from a fixed program string, each
    /// value gets a random IV stored in front of the cipher text, and the result is Base64.
    /// </summary>
    public class Encryption
    {
        private static readonly byte[] Key;

        static Encryption()
        {
            // The fixed password, salt and 10000 iterations give the same 32-byte key on every
            // run; changing any of them leaves values stored earlier unreadable.
            using (var kdf = new Rfc2898DeriveBytes("Mibemex settings", Encoding.UTF8.GetBytes("Mibemex.Configuration"), 10000))
            {
                Key = kdf.GetBytes(32);
            }
        }

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // Null encrypts as empty text, so Decrypt returns "" for it rather than
                        // null.
                        byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
                        crypto.Write(bytes, 0, bytes.Length);
                    }
                    // Read after the CryptoStream is disposed, which writes the final padded
                    // block.
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // The IV is the first 16 bytes (one 128-bit block); input that is not Base64 or is
                // shorter than 16 bytes throws.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var crypto = new CryptoStream(new MemoryStream(data, iv.Length, data.Length - iv.Length), aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
