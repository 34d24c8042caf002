using System.Linq;
using System.Xml;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;
using static ClassicScreens.Tests.ClvNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV walked as a new user walks it (see ClvSummaryTests): a non-vehicle scale's repeatability read again as left
    /// after the decision's As Left, the filed verdict judging the as-left readings; a non-vehicle scale suspended at its
    /// decision after a failed repeatability, resumed in a new process, goes on to the same as-left screens.
    /// </summary>
    [Collection("CLV")]
    public class WalkSweep8Tests
    {
        // The certificate ids are ClvSummaryTests' (the queue stand-in keeps one entry an id; other tests look among its first ids only).
        [Theory]
        // At 20 kg (0.02 kg the spread's tolerance): failed as found (0.03 kg), passed as left (0.01 kg); and the reverse.
        [InlineData(new[] { 20.01, 19.99, 20.02 }, new[] { 20, 20.01, 20 }, true, "TECH-031-CLV")]
        [InlineData(new[] { 20.01, 20, 20 }, new[] { 19.98, 20.01, 20 }, false, "TECH-032-CLV")]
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
                // The error of indication with strain, shown after the repeatability, read within its tolerance.
                var eoi = new ErrorOfIndicationStrainTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationStrainViewModel>(certificate, pass), 1, 1, false, 0, 0);
                (eoi.IncreasingReadings[0].TestLoad, eoi.IncreasingReadings[0].Reading) = (20, 19.99);
                (eoi.SensivityAtZero, eoi.SensitivityAtMax, eoi.ScaleBlanksSTP18Option) = (PassFail.Pass, PassFail.Pass, PassFail.Pass);
                eoi.Save();
                // The navigation moves on over the pass's screens (the strain screens register themselves).
                if (pass == Options.AsFound)
                    Walk(navigation, item.Screens.Items.ToList().FindIndex(x => x.Name == "Equipment") + 1, item.Screens.Items.ToList().FindIndex(x => x.Name == "Decision"));
            });

            Assert.Equal(passed, filed.Repeatability.Test.Passed);
            Assert.Equal(passed, filed.AllTestsPassed);
        }
    
        [Fact]
        public void A_non_vehicle_scale_resumed_after_a_failed_repeatability_goes_on_to_its_as_left_tests()
        {
            var (item, certificate) = ClvVehicleWalkTests.Start(30, 0.01m, DeviceType.ComputingScales_2, TypeOfInspection.Subsequent_A3, "TECH-033-CLV");
            certificate.PerformEccentricity = certificate.PerformRepeatability = certificate.PerformErrorOfIndicationStrain = true;
            certificate.CurrentOption = Options.AsFound;
            var (navigation, entities) = Navigation(item, certificate);
            var screens = item.Screens.Items.ToList();
            int equipmentAt = screens.FindIndex(x => x.Name == "Equipment"), decisionAt = screens.FindIndex(x => x.Name == "Decision");
            // The eccentricity at 10 kg on its load; the repeatability at 20 kg spread over 0.03 kg, past its 0.02 kg.
            var eccentricity = new EccentricityNonVehicleViewModel(ClvAsLeftResumeTests.Run<EccentricityViewModel>(certificate, Options.AsFound), 1) { TestLoad = 10 };
            eccentricity.Readings.ToList().ForEach(x => x.Reading = 10);
            eccentricity.Save();
            var run = XrScResumeTests.Screen<RepeatabilityViewModel, ICLVCertificate>(certificate);
            (run.StoredOption, run.Translations) = (Options.AsFound, new TranslationDictionary());
            var repeatability = new RepeatabilityTestViewModel(run, 1, 3) { TestLoad = 20 };
            var rows = repeatability.Readings.ToList();
            for (var i = 0; i < rows.Count; i++)
                rows[i].Reading = new[] { 20.02, 19.99, 20 }[i];
            repeatability.Save();
            Assert.Equal(new[] { "Eccentricity", "Repeatability", "Decision" }, Walk(navigation, equipmentAt + 1, decisionAt + 1).Select(x => x.Name));
            Decide(entities, DecisionViewModel.DecisionOption.Suspend);

            // A new process: the file the queue names read back and resumed, the screens built again and walked up to the decision.
            var document = new XmlDocument();
            document.Load(Queued(certificate.CertificateId).FilePath);
            var resumed = (CLVCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(CLVCertificate));
            resumed.LoadDsmDevice(ModuleHost.Device(30, 0.01m), false);
            resumed.Resume();
            item = ModuleHost.Item("CLV");
            (navigation, entities) = Navigation(item, resumed);
            Walk(navigation, equipmentAt + 1, decisionAt + 1);
            Decide(entities, DecisionViewModel.DecisionOption.AsLeft);

            Assert.Equal(new[] { "Eccentricity", "Repeatability", "ErrorOfIndicationStrain", "Performance", "DeviceConfiguration", "Results" },
                Walk(navigation, decisionAt + 1, item.Screens.Items.Length).Select(x => x.Name));
        }
    }
}
