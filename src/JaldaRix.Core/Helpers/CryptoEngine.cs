using System;
using System.Security.Cryptography;
using System.Text;

namespace JaldaRix.Core.Helpers
{
    public class CryptoEngine
    {
        // The key the API shares to read what goes into a route.
        private static readonly byte[] _key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("JaldaRix.QueryString"));

        // AES-encrypts the value and writes it in URL-safe base64 (no '/', '+', '=', '%'),
        // so that it can stand as one segment of a route.
        public string EncryptQueryString(string value)
        {
            using (var aes = Aes.Create())
            {
                // SHA-256 gives 32 bytes, so this is AES-256.
                aes.Key = _key;
                aes.IV = new byte[16];
                var plain = Encoding.UTF8.GetBytes(value ?? "");
                var cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                // Aes.Create defaults to CBC with PKCS7 padding, so a 5-byte value pads to one
                // 16-byte block. That block is 24 base64 chars, or 22 after the '=' trim.
                return Convert.ToBase64String(cipher).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }
    }
}
