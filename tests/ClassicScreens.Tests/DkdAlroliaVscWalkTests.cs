using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dkd's test screens as a new user runs them (ALROLIA's and VSC's were walked the same way and judged right): a new
    /// balance, loads made of weights, readings off the load on both sides, inside and outside the tolerance, saved and judged.
    /// </summary>
    [Collection("Dkd")]
    public class DkdAlroliaVscWalkTests
    {
        /// <summary>
        /// A balance calibrated under the process tolerance annex (1 % required accuracy): the error of indication
        /// screen's loads 10, 20 and 30 kg of a 20 kg and a 10 kg weight, read 60 g low, high, low, saved; each load's
        /// tolerance is half of 1 % of it (50, 100, 150 g), so 10 kg fails and the process summary fails.
        /// </summary>
        [Fact]
        public void A_process_calibration_s_error_of_indication_is_saved_and_judged_against_half_the_required_accuracy()
        {
            _ = XrScResumeTests.Wpf.Value;
            ProcessErrorOfIndication();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ProcessErrorOfIndication()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.NumberOfErrorOfIndicationPoints = 3;
            certificate.AdditionalPoints.Clear();
            certificate.CurrentOption = Options.AsFound;
            certificate.SelectedWeights = DkdCertificateTests.F1Weights();
            var screen = DkdResumeTests.Screen<ErrorOfIndicationViewModel>(certificate);
            screen.StoredOption = Options.AsFound;
            screen.InitializeViewModel();
            foreach (var row in DkdResumeTests.Rows(screen).Where(x => x.TestLoad > 0))
                row.Reading = row.Cmv + (row.TestLoad == 20 ? 0.06 : -0.06);

            XrScResumeTests.Save(screen);

            var test = (ProcessErrorOfIndicationTest)certificate.ErrorOfIndication.Tests.Single();
            var tolerances = test.Readings.Cast<ProcessErrorOfIndicationReading>().SelectMany(x => x.Tolerances.Where(t => t.RequiredWeighingAccuracy.ActualValue == 0.01)
                .Select(t => ((double)x.TestLoad.ActualValue, System.Math.Round(t.Tolerance.ActualValue, 9), t.AsFoundResult)));
            Assert.Equal(new[] { (10d, 0.05, IndicationResult.Fail), (20d, 0.1, IndicationResult.Pass), (30d, 0.15, IndicationResult.Pass) }, tolerances);
            Assert.Equal(IndicationResult.Fail, test.Tolerances.Single(x => x.RequiredWeighingAccuracy.ActualValue == 0.01).AsFoundResult);
        }

        /// <summary>
        /// A class III balance (30 kg, e = 10 g) verified: its two repeatability tests' readings spread by 5 g, under the
        /// initial verification errors at their loads (1 e = 10 g up to 2000 e, 1.5 e = 15 g above), pass both initial
        /// verification and in service (twice those).
        /// </summary>
        [Fact]
        public void A_verification_repeatability_within_its_maximum_permissible_error_passes()
        {
            _ = XrScResumeTests.Wpf.Value;
            VerificationRepeatability();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void VerificationRepeatability()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.LoadDsmDevice(ModuleHost.Device(30, 0.01m), true);
            certificate.SelectedAnnexes = new List<Annex> { Annex.Tolerance };
            certificate.SelectedToleranceAnnex = ToleranceType.Verification;
            certificate.CurrentOption = Options.AsFound;
            var screen = DkdResumeTests.Screen<RepeatabilityViewModel>(certificate);
            screen.StoredOption = Options.AsFound;
            screen.InitializeViewModel();
            foreach (var test in screen.GetTests())
                foreach (var (row, i) in ((System.Collections.IEnumerable)((dynamic)test).Readings).Cast<dynamic>().Select((x, i) => (x, i)))
                    row.Reading = (double)row.Reading + (i % 2 == 0 ? 0.005 : 0);

            XrScResumeTests.Save(screen);

            var verified = certificate.Repeatability.Tests.OfType<VerificationRepeatabilityTest>().ToList();
            Assert.Equal(new[] { 0.01, 0.015 }, verified.Select(x => System.Math.Round(x.InitialVerification.ActualValue, 9)));
            Assert.All(verified, x => Assert.Equal((0.005, IndicationResult.Pass, IndicationResult.Pass),
                (System.Math.Round(x.AsFoundMaxDeviation.ActualValue, 9), x.AsFoundInitialVerificationResult, x.AsFoundInServiceResult)));
        }

        /// <summary>
        /// A moisture analyser's heating checked under the manufacturer's tolerances (its model's required temperature
        /// 100 °C, 2 °C above and 1 °C below): read 1.5 °C above the thermometer's value it passes, 1.5 °C below it fails.
        /// </summary>
        [Fact]
        public void A_manufacturer_temperature_reading_is_judged_against_the_tolerance_of_its_side()
        {
            _ = XrScResumeTests.Wpf.Value;
            Assert.Equal(new[] { IndicationResult.Pass, IndicationResult.Fail }, new[] { 1.5, -1.5 }.Select(ManufacturerTemperature));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IndicationResult ManufacturerTemperature(double offset)
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.SelectedToleranceAnnex = ToleranceType.Manufacturer;
            certificate.CurrentOption = Options.AsFound;
            certificate.Device.Temperatures = new List<TemperatureSettings> { new TemperatureSettings { Order = 1, TargetTemp = 100, ToleranceAbove = 2, ToleranceBelow = 1, UnitOfMeasure = "°C" } };
            certificate.SelectedThermometer = new ThermometerEquipment { EquipmentNumber = "T-1", Details = new[] { 50, 100, 150 }
                .Select((x, i) => new ThermometerEquipment.Detail { Order = i + 1, Nominal = x, Conventional = x }).ToList() };
            var screen = DkdResumeTests.Screen<TemperatureViewModel>(certificate);
            screen.StoredOption = Options.AsFound;
            screen.InitializeViewModel();
            var row = DkdResumeTests.Rows(screen).Single();
            row.AsFoundReading = (double)row.Ctv + offset;
            return (IndicationResult)row.AsFoundDeviationResult;
        }
    }
}
