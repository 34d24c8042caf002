using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dkd at and after its decision: completed there, the navigation goes on to the final screen with the as-found
    /// results; an as-left pass's manufacturer temperatures judged by the tolerance of their own side.
    /// </summary>
    [Collection("Dkd")]
    public class DkdDecisionTests
    {
        /// <summary>
        /// A balance's error of indication and repeatability read as found 2 g above and 1 g below the loads, completed at
        /// the decision: the navigation shows no as-left screen after it, the final screen completes the certificate, and
        /// the readings stored are the as-found ones.
        /// </summary>
        [Fact]
        public void A_certificate_completed_at_its_decision_goes_on_to_its_final_screen_with_its_as_found_results()
        {
            _ = XrScResumeTests.Wpf.Value;
            Complete();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Complete()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("DK");
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.NumberOfErrorOfIndicationPoints = 3;
            certificate.AdditionalPoints.Clear();
            // As the device screen leaves it: a calibration starting as found.
            certificate.CurrentOption = Options.AsFound;
            certificate.OptionsPerformed = UniqueOption.AsFoundOnly;
            certificate.SelectedWeights = DkdCertificateTests.F1Weights();
            var errors = DkdResumeTests.Screen<ErrorOfIndicationViewModel>(certificate);
            var repeatability = DkdResumeTests.Screen<RepeatabilityViewModel>(certificate);
            foreach (var screen in new BaseTestRunViewModel<IDkdCertificate>[] { errors, repeatability })
            {
                screen.StoredOption = Options.AsFound;
                screen.InitializeViewModel();
                foreach (var (row, i) in DkdResumeTests.Rows(screen).Select((x, i) => (x, i)))
                    row.Reading = (double)row.Reading + (i % 2 == 0 ? 0.002 : -0.001);
                XrScResumeTests.Save(screen);
            }
            var deviations = certificate.ErrorOfIndication.Tests.SelectMany(x => x.Readings).Select(x => (double)x.AsFound.Deviation).ToArray();
            var repeated = certificate.Repeatability.Tests.SelectMany(x => x.Readings).Select(x => (double)x.AsFound.Value).ToArray();
            var decision = DkdResumeTests.Screen<DecisionViewModel>(certificate);
            decision.InitializeViewModel();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Complete);
            UspAlroLiaNavigationTests.Decide(decision);

            var (navigation, entities) = DkdSingleCalibrationTests.Navigation(item, certificate);
            var after = ClvNavigationTests.Walk(navigation, System.Array.FindIndex(item.Screens.Items, x => x.Name == "Decision") + 1, item.Screens.Items.Length);
            Assert.DoesNotContain(after, x => x.Options == "AsLeft");
            Assert.Equal("Final", after.Last().Name);
            foreach (var screen in after.Select(x => entities[x]))
            {
                // The final screen's lists, as its constructor makes them.
                if (screen is FinalViewModel final)
                    (final.NextCalibrationYears, final.NextCalibrationMonths) = (new(), new());
                screen.InitializeViewModel();
                XrScResumeTests.Save(screen);
            }
            Assert.True(certificate.Complete);
            Assert.Equal(deviations, certificate.ErrorOfIndication.Tests.SelectMany(x => x.Readings).Select(x => (double)x.AsFound.Deviation));
            Assert.Equal(repeated, certificate.Repeatability.Tests.SelectMany(x => x.Readings).Select(x => (double)x.AsFound.Value));
            Assert.Contains(0.002, deviations.Select(x => System.Math.Round(x, 9)));
        }

        /// <summary>
        /// A moisture analyser's heating checked under the manufacturer's tolerances (105 °C: 3 above, 1 below; 130 °C:
        /// 2 above, 4 below), read as found above 105 and at 130, then as left 1.5 °C below 105 and 2.5 °C above 130: each
        /// as-left reading is judged and stored against its own side's tolerance (both fail), the as-found ones keep theirs
        /// through a resume.
        /// </summary>
        [Fact]
        public void An_as_left_manufacturer_temperature_is_judged_against_the_tolerance_of_its_side()
        {
            _ = XrScResumeTests.Wpf.Value;
            AsLeftTemperature();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AsLeftTemperature()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.SelectedToleranceAnnex = ToleranceType.Manufacturer;
            certificate.Device.Temperatures = new List<TemperatureSettings>
            {
                new TemperatureSettings { Order = 1, TargetTemp = 105, ToleranceAbove = 3, ToleranceBelow = 1, UnitOfMeasure = "°C" },
                new TemperatureSettings { Order = 2, TargetTemp = 130, ToleranceAbove = 2, ToleranceBelow = 4, UnitOfMeasure = "°C" },
            };
            certificate.SelectedThermometer = new ThermometerEquipment { EquipmentNumber = "T-1", Details = new[] { 50, 100, 150 }
                .Select((x, i) => new ThermometerEquipment.Detail { Order = i + 1, Nominal = x, Conventional = x }).ToList() };
            foreach (var (pass, readings) in new[] { (Options.AsFound, new[] { 106.0, 130.0 }), (Options.AsLeft, new[] { 103.5, 132.5 }) })
            {
                // The decision's AsLeft: both passes.
                certificate.OptionsPerformed = pass == Options.AsFound ? UniqueOption.AsFoundOnly : UniqueOption.AsFoundAndAsLeft;
                certificate.CurrentOption = pass;
                var screen = DkdResumeTests.Screen<TemperatureViewModel>(certificate);
                screen.StoredOption = pass;
                screen.InitializeViewModel();
                foreach (var (row, reading) in DkdResumeTests.Rows(screen).Zip(readings))
                    if (pass == Options.AsFound) row.AsFoundReading = reading; else row.AsLeftReading = reading;
                if (pass == Options.AsLeft)
                    Assert.All(DkdResumeTests.Rows(screen), row => Assert.Equal(IndicationResult.Fail, (IndicationResult)row.AsLeftDeviationResult));
                XrScResumeTests.Save(screen);
            }

            // Read back as a resume reads it, the as-left screen restored and saved again.
            var resumed = ModuleHost.Reloaded<DkdCertificate>(certificate);
            var restored = DkdResumeTests.Screen<TemperatureViewModel>(resumed);
            restored.Restore(Options.AsLeft);
            XrScResumeTests.Save(restored);
            var stored = resumed.Temperature.Tests.Single().Readings.Select(x => ((ManufacturerTemperatureReadingPoint)x.AsFound, (ManufacturerTemperatureReadingPoint)x.AsLeft)).ToList();
            Assert.Equal(new[] { (3.0, IndicationResult.Pass, 1.0, IndicationResult.Fail), (4.0, IndicationResult.Pass, 2.0, IndicationResult.Fail) },
                stored.Select(x => ((double)x.Item1.Tolerance, x.Item1.ToleranceResult, (double)x.Item2.Tolerance, x.Item2.ToleranceResult)));
        }
    }
}
