/*
 * Keeps two persisted counters, one for certificates and one for sample certificates, as encrypted
 * strings in the application settings. The getters reload the settings before reading, so values
 * saved by another instance are picked up. The incrementers take the successor of the value held
 * in memory, store it encrypted and save at once. The instance methods forward to the static ones
 * so the counters can be reached through the interface, and both counters wrap from 999 back to 1.
 */
using System.Globalization;
using NorreRo.Core.Properties;

namespace NorreRo.Core.Common
{
    public class CertificateCounterAccess : ICertificateCounterAccess
    {
        /// <summary>
        /// Highest value a counter reaches; the next increment wraps it to 1.
        /// </summary>
        private const int MaxCounter = 999;

        public static int GetCounter()
        {
            // Reload discards in-memory values so the stored value is read, not a cached one.
            Settings.Default.Reload();
            return ReadCounter(Settings.Default.CertificateCounter);
        }

        public static void IncrementCounter()
        {
            Settings.Default.CertificateCounter = NextCounter(Settings.Default.CertificateCounter);
            Settings.Default.Save();
        }

        public static int GetSampleCounter()
        {
            Settings.Default.Reload();
            return ReadCounter(Settings.Default.SampleCertificateCounter);
        }

        public static void IncrementSampleCounter()
        {
            Settings.Default.SampleCertificateCounter = NextCounter(Settings.Default.SampleCertificateCounter);
            Settings.Default.Save();
        }

        public int GetCertificateCounter()
        {
            return GetCounter();
        }

        public void IncrementCertificateCounter()
        {
            IncrementCounter();
        }

        public int GetSampleCertificateCounter()
        {
            return GetSampleCounter();
        }

        public void IncrementSampleCertificateCounter()
        {
            IncrementSampleCounter();
        }

        /// <summary>
        /// Reads a stored counter; an empty value counts as 1
        /// </summary>
        private static int ReadCounter(string encryptedCounter)
        {
            // A never-written counter reads as 1, so the first increment stores 2.
            if (string.IsNullOrEmpty(encryptedCounter))
                return 1;

            int counter;
            // If the decrypted text does not parse, TryParse leaves counter at 0 and 0 is
            // returned.
            int.TryParse(ClientUtilities.Encryption.Decrypt(encryptedCounter), NumberStyles.Any, CultureInfo.InvariantCulture, out counter);
            return counter;
        }

        /// <summary>
        /// Returns the encrypted successor of a stored counter, starting over at 1 after the maximum
        /// </summary>
        private static string NextCounter(string encryptedCounter)
        {
            // Example: a stored 999 gives 1000, which exceeds MaxCounter and becomes 1; a stored
            // 41 becomes 42.
            int counter = ReadCounter(encryptedCounter) + 1;
            if (counter > MaxCounter)
                counter = 1;

            return ClientUtilities.Encryption.Encrypt(counter.ToString(CultureInfo.InvariantCulture));
        }
    }
}
