// Stand-in for the JaldaRix backend (not the real one): reads the route segments Core's CryptoEngine encrypts
// (AES-256-CBC, key SHA-256 of "JaldaRix.QueryString", zero IV, PKCS7, base64url without padding).
using System.Security.Cryptography;
using System.Text;

namespace JaldaRix.Api.Web
{
    public static class QueryCipher
    {
        private static readonly byte[] _key = SHA256.HashData(Encoding.UTF8.GetBytes("JaldaRix.QueryString"));

        // The plain text, or null when the segment is not one of ours.
        public static string Decrypt(string segment)
        {
            try
            {
                var base64 = segment.Replace('-', '+').Replace('_', '/');
                base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
                using var aes = Aes.Create();
                aes.Key = _key;
                var plain = aes.DecryptCbc(Convert.FromBase64String(base64), new byte[16], PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                return null;
            }
        }
    }
}
