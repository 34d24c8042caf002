using System.Linq;
using NorreRo.Core.Processes.Implementations;
using NorreRo.CwPv.Models;
using PRIRONOR.Certificates.Common.Models;
using Classic.Tests;
using Xunit;

namespace Models.Tests
{
    /// <summary>
    /// A CwPv dynamic weight row whose spread is over its limit fails, and its screen stores the row and
    /// the test as Fail, as the certificate reads them back.
    /// </summary>
    public class CwPvFailedVerdictTests
    {
        [Fact]
        public void A_failed_dynamic_weight_row_is_stored_and_read_back_as_Fail()
        {
            var certificate = CwPvScreens.Certificate(Specification.OIML);
            var screen = CwPvScreens.DynamicWeight(certificate, 500, 1000);

            // OIML R 51, class X(1): 0.8 g at 500 g (0.16 %) and at 1000 g (fixed).
            screen.Readings[0].Deviation = 0.5;
            screen.Readings[1].Deviation = 0.9;
            screen.Save();

            var reloaded = ClassicHost.Reloaded<CwPvCertificate>(certificate).DynamicWeight.Tests.Single();
            Assert.Equal(IndicationResult.Fail, reloaded.Result);
            Assert.Equal(new[] { IndicationResult.Pass, IndicationResult.Fail }, reloaded.Readings.Select(x => x.Result));
            Assert.Equal(IndicationResult.Fail, reloaded.Readings[1].DeviationResult);
        }
    }
}
