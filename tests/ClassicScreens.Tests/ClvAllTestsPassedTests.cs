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
    /// CLV walked as a new user walks it (see WalkSweep8Tests): a non-vehicle scale whose eccentricity and repeatability
    /// pass and whose error of indication with strain (the test the device information turns on in place of the vehicle
    /// tests) reads past its tolerance is filed by its results screen as not all tests passed; one repaired after its
    /// as-found eccentricity fails, passing every as-left test, is filed as all tests passed.
    /// </summary>
    [Collection("CLV")]
    public class ClvAllTestsPassedTests
    {
        [Fact]
        public void A_non_vehicle_scale_whose_error_of_indication_with_strain_fails_is_filed_as_not_all_tests_passed()
        {
            // The certificate id is ClvSummaryTests' (the queue stand-in keeps one entry an id).
            var (item, certificate) = ClvVehicleWalkTests.Start(30, 0.01m, DeviceType.ComputingScales_2, TypeOfInspection.Subsequent_A3, "TECH-033-CLV");
            certificate.PerformEccentricity = certificate.PerformRepeatability = certificate.PerformErrorOfIndicationStrain = true;
            var (navigation, entities) = Navigation(item, certificate);

            var filed = ClvSummaryTests.Filed(item, certificate, navigation, entities, pass =>
            {
                // The eccentricity at 10 kg and the repeatability at 20 kg, 0.01 kg off on both sides: both pass.
                var eccentricity = new EccentricityNonVehicleViewModel(ClvAsLeftResumeTests.Run<EccentricityViewModel>(certificate, pass), 1) { TestLoad = 10 };
                eccentricity.Readings.Select((x, i) => (x, i)).ToList().ForEach(r => r.x.Reading = r.i % 2 == 0 ? 10.01 : 9.99);
                eccentricity.Save();
                var run = XrScResumeTests.Screen<RepeatabilityViewModel, ICLVCertificate>(certificate);
                (run.StoredOption, run.Translations) = (pass, new TranslationDictionary());
                var repeatability = new RepeatabilityTestViewModel(run, 1, 3);
                if (pass == Options.AsFound)
                    repeatability.TestLoad = 20;
                var rows = repeatability.Readings.ToList();
                for (var i = 0; i < rows.Count; i++)
                    rows[i].Reading = new[] { 20.01, 19.99, 20 }[i];
                repeatability.Save();
                // The error of indication with strain at 10 kg and 20 kg: 9.99 kg within its tolerance, 20.05 kg past it.
                var eoi = new ErrorOfIndicationStrainTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationStrainViewModel>(certificate, pass), 1, 2, false, 0, 0);
                (eoi.IncreasingReadings[0].TestLoad, eoi.IncreasingReadings[1].TestLoad) = (10, 20);
                (eoi.IncreasingReadings[0].Reading, eoi.IncreasingReadings[1].Reading) = (9.99, 20.05);
                Assert.Equal((IndicationResult.Pass, IndicationResult.Fail), (eoi.IncreasingReadings[0].Result, eoi.IncreasingReadings[1].Result));
                (eoi.SensivityAtZero, eoi.SensitivityAtMax, eoi.ScaleBlanksSTP18Option) = (PassFail.Pass, PassFail.Pass, PassFail.Pass);
                eoi.Save();
                // The navigation moves on over the pass's screens (the strain screens register themselves).
                if (pass == Options.AsFound)
                    Walk(navigation, item.Screens.Items.ToList().FindIndex(x => x.Name == "Equipment") + 1, item.Screens.Items.ToList().FindIndex(x => x.Name == "Decision"));
            });

            Assert.True(filed.Eccentricity.Passed && filed.Repeatability.Test.Passed);
            Assert.False(filed.ErrorOfIndicationStrain.Test.Passed);
            Assert.False(filed.AllTestsPassed);
        }

        [Fact]
        public void A_repaired_non_vehicle_scale_passing_every_as_left_test_is_filed_as_all_tests_passed()
        {
            var (item, certificate) = ClvVehicleWalkTests.Start(30, 0.01m, DeviceType.ComputingScales_2, TypeOfInspection.Subsequent_A3, "TECH-033-CLV");
            certificate.PerformEccentricity = certificate.PerformRepeatability = certificate.PerformErrorOfIndicationStrain = true;
            var (navigation, entities) = Navigation(item, certificate);

            var filed = ClvSummaryTests.Filed(item, certificate, navigation, entities, pass =>
            {
                // The eccentricity at 10 kg: as found its first reading 10.05 kg fails it and the pass skips its other tests.
                var eccentricity = new EccentricityNonVehicleViewModel(ClvAsLeftResumeTests.Run<EccentricityViewModel>(certificate, pass), 1) { TestLoad = 10 };
                eccentricity.Readings.Select((x, i) => (x, i)).ToList().ForEach(r => r.x.Reading = pass == Options.AsFound && r.i == 0 ? 10.05 : 10);
                eccentricity.Save();
                if (pass == Options.AsFound)
                {
                    Walk(navigation, item.Screens.Items.ToList().FindIndex(x => x.Name == "Equipment") + 1, item.Screens.Items.ToList().FindIndex(x => x.Name == "Decision"));
                    return;
                }
                // As left, the repeatability at 20 kg and the error of indication with strain at 10 kg and 20 kg, within their tolerances.
                var run = XrScResumeTests.Screen<RepeatabilityViewModel, ICLVCertificate>(certificate);
                (run.StoredOption, run.Translations) = (pass, new TranslationDictionary());
                var repeatability = new RepeatabilityTestViewModel(run, 1, 3) { TestLoad = 20 };
                repeatability.Readings.ToList().ForEach(x => x.Reading = 20);
                repeatability.Save();
                var eoi = new ErrorOfIndicationStrainTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationStrainViewModel>(certificate, pass), 1, 2, false, 0, 0);
                (eoi.IncreasingReadings[0].TestLoad, eoi.IncreasingReadings[1].TestLoad) = (10, 20);
                (eoi.IncreasingReadings[0].Reading, eoi.IncreasingReadings[1].Reading) = (10, 20);
                (eoi.SensivityAtZero, eoi.SensitivityAtMax, eoi.ScaleBlanksSTP18Option) = (PassFail.Pass, PassFail.Pass, PassFail.Pass);
                eoi.Save();
            });

            Assert.Null(filed.ErrorOfIndicationStrain.Test.AsFoundResults);
            Assert.True(filed.AllTestsPassed);
        }
    }
}
