// Stand-in for the maker's ClientUtilities library, not served by any registry. Its Encryption
// guards the stored certificate counter (CertificateCounterAccess); it is no licence check. This
// stand-in encrypts with .NET's AES under a key of its own, so Decrypt(Encrypt(x)) gives x back;
// a counter that the maker's library stored does not read here.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ClientUtilities
{
    public static class Encryption
    {
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("ClientUtilities stand-in counter key"));

        /// <summary>The value encrypted under a fresh IV, which leads the Base64 text.</summary>
        public static string Encrypt(string value)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
                var text = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(text, 0);
                cipher.CopyTo(text, aes.IV.Length);
                return Convert.ToBase64String(text);
            }
        }

        /// <summary>The value that Encrypt gave this text for; text it did not give throws.</summary>
        public static string Decrypt(string value)
        {
            var text = Convert.FromBase64String(value);
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(text.AsSpan(16), text.AsSpan(0, 16)));
            }
        }
    }
}
