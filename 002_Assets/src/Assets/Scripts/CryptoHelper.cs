/*
 * Encrypt and Decrypt share one AES-256 key, the SHA-256 of a fixed string, computed once when the
 * class is first used. Encrypt's base64 output is exactly the form Decrypt reads back.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CryptoHelperClSln
{
    // Encrypts the store's requests and answers: AES-GCM over UTF-8 text, as base64 of nonce + tag + cipher.
    public static class CryptoHelper
    {
        static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("CryptoHelperClSln.CryptoHelper"));

        public static string Encrypt(string text)
        {
            byte[] plain = Encoding.UTF8.GetBytes(text);
            // 28 is the 12-byte nonce plus the 16-byte tag. For example, "hi" gives 2 plain bytes,
            // 30 bytes in all and 40 base64 characters.
            byte[] all = new byte[28 + plain.Length];
            // A new random nonce on each call, so encrypting the same text twice gives different
            // outputs.
            RandomNumberGenerator.Fill(all.AsSpan(0, 12));
            using (AesGcm aes = new AesGcm(key, 16))
                aes.Encrypt(all.AsSpan(0, 12), plain, all.AsSpan(28), all.AsSpan(12, 16));
            return Convert.ToBase64String(all);
        }

        public static string Decrypt(string text)
        {
            byte[] all = Convert.FromBase64String(text.Trim());
            byte[] plain = new byte[all.Length - 28];
            using (AesGcm aes = new AesGcm(key, 16))
                aes.Decrypt(all.AsSpan(0, 12), all.AsSpan(28), all.AsSpan(12, 16), plain);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
