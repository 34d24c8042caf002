// Stand-in for the maker's ClientUtilities library, not served by any registry. Its Encryption
// guards the stored certificate counter (CertificateCounterAccess); the key is not here and none
// is made, so this stand-in always refuses: the counter cannot be read from or written to its
// store.
using System;

namespace ClientUtilities
{
    public static class Encryption
    {
        public static string Encrypt(string value) =>
            throw new NotSupportedException("The counter encryption is not available in this build.");

        public static string Decrypt(string value) =>
            throw new NotSupportedException("The counter encryption is not available in this build.");
    }
}
