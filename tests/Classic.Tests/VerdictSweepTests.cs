using System.Linq;
using NorreRo.PCC.ViewModels;
using NorreRo.PCC.ViewModels.Customer;
using NorreRo.PCC.ViewModels.SystemDefinition;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using ClassicScreens.Tests;
using Xunit;
using static Classic.Tests.PccNavigationTests;

namespace Classic.Tests
{
    public class VerdictSweepTests
    {
        /// <summary>
        /// PCC as its certificates.xml item runs it, the system definition before the as-found pass: the as-found
        /// readings (one below nominal beyond its limit, one above within it) are stored with their verdicts, and
        /// the confirmation of a certificate completed at its decision records an as-found-only calibration.
        /// </summary>
        [Fact]
        public void Pcc_as_found_readings_after_the_system_definition_are_stored_judged_and_confirmed_as_found_only()
        {
            _ = WpfNames.Given.Value;
            var certificate = Start(NewAnalyser());
            Leave(Enter(Screen<CustomerVM>(certificate)));
            Leave(Enter(Screen<SystemDefinitionVM>(certificate)));
            var calibration = Enter(Calibration(certificate, "AsFound"));
            Read(calibration, 99.2m, 100.3m);
            Leave(calibration);
            Decide(Enter(Screen<DecisionVM>(certificate)), DecisionVM.DecisionType.Complete);
            Complete(certificate);

            Assert.Equal(new[] { IndicationResult.Fail, IndicationResult.Pass }, ((PCCCalibration_M300)certificate.CalibrationAsFound)?.ChannelA.Take(2).Select(x => x.PassFail));
            Assert.Equal(UniqueOption.AsFoundOnly, certificate.OptionsPerformed);
        }
    }
}
