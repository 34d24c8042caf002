using NorreRo.Core.Common;
using Xunit;

namespace Classic.Tests
{
    /// <summary>
    /// The certificate counter that numbers a new certificate (the USP device screen, GALRITIA's customer
    /// screen, XrPv's pre-test): stored encrypted in the user's settings, read, incremented and read again.
    /// </summary>
    public class CertificateCounterTests
    {
        [Fact]
        public void A_counter_read_after_an_increment_is_one_higher()
        {
            var counters = new CertificateCounterAccess();
            var before = counters.GetCertificateCounter();

            counters.IncrementCertificateCounter();

            Assert.Equal(before % 999 + 1, counters.GetCertificateCounter());
        }
    }
}
