using System.Linq;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;
using static ClassicScreens.Tests.ClvNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV walked as a new user walks it (see ClvSummaryTests): a non-vehicle scale's repeatability read again as left
    /// after the decision's As Left, the filed verdict judging the as-left readings.
    /// </summary>
    [Collection("CLV")]
    public class WalkSweep8Tests
    {
        [Theory]
        // At 20 kg (0.02 kg the spread's tolerance): failed as found (0.03 kg), passed as left (0.01 kg); and the reverse.
        [InlineData(new[] { 20.01, 19.99, 20.02 }, new[] { 20, 20.01, 20 }, true, "TECH-081-CLV")]
        [InlineData(new[] { 20.01, 20, 20 }, new[] { 19.98, 20.01, 20 }, false, "TECH-082-CLV")]
        public void A_non_vehicle_scale_s_repeatability_read_again_as_left_is_filed_with_its_as_left_verdict(double[] asFound, double[] asLeft, bool passed, string id)
        {
            var (item, certificate) = ClvVehicleWalkTests.Start(30, 0.01m, DeviceType.ComputingScales_2, TypeOfInspection.Subsequent_A3, id);
            certificate.PerformEccentricity = certificate.PerformRepeatability = certificate.PerformErrorOfIndicationStrain = true;
            var (navigation, entities) = Navigation(item, certificate);

            var filed = ClvSummaryTests.Filed(item, certificate, navigation, entities, pass =>
            {
                var eccentricity = new EccentricityNonVehicleViewModel(ClvAsLeftResumeTests.Run<EccentricityViewModel>(certificate, pass), 1) { TestLoad = 10 };
                eccentricity.Readings.ToList().ForEach(x => x.Reading = 10);
                eccentricity.Save();
                var run = XrScResumeTests.Screen<RepeatabilityViewModel, ICLVCertificate>(certificate);
                (run.StoredOption, run.Translations) = (pass, new TranslationDictionary());
                var repeatability = new RepeatabilityTestViewModel(run, 1, 3);
                if (pass == Options.AsFound)
                    repeatability.TestLoad = 20;
                var rows = repeatability.Readings.ToList();
                for (var i = 0; i < rows.Count; i++)
                    rows[i].Reading = (pass == Options.AsFound ? asFound : asLeft)[i];
                repeatability.Save();
                // The navigation moves on over the pass's screens (the strain screens register themselves).
                if (pass == Options.AsFound)
                    Walk(navigation, item.Screens.Items.ToList().FindIndex(x => x.Name == "Equipment") + 1, item.Screens.Items.ToList().FindIndex(x => x.Name == "Decision"));
            });

            Assert.Equal(passed, filed.Repeatability.Test.Passed);
            Assert.Equal(passed, filed.AllTestsPassed);
        }
    }
}
