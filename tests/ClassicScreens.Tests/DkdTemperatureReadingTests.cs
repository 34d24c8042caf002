using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The as-left starting temperature screen (TemperatureReading) in a Dkd calibration walked through the screens
    /// the navigation shows.
    /// </summary>
    [Collection("Dkd")]
    public class DkdTemperatureReadingTests
    {
        /// <summary>
        /// A new balance started at 23 °C without adjustments, read as found 2 g above and 1 g below the loads and
        /// completed at the decision: its pass shows no as-left temperature screen, and the file read back keeps the
        /// as-found starting temperature and claims no as-left starting temperature or adjustments.
        /// </summary>
        [Fact]
        public void A_calibration_completed_as_found_files_no_as_left_starting_temperature_or_adjustments()
        {
            _ = XrScResumeTests.Wpf.Value;
            CompletedAsFound();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CompletedAsFound()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("DK");
            var certificate = DkdCertificateTests.NewCertificate();
            certificate.NumberOfErrorOfIndicationPoints = 3;
            certificate.AdditionalPoints.Clear();
            (certificate.CertificateId, certificate.DocumentTypeCode) = ("TECH-081-DK", DkdCertificate.NormalDocumentTypeCode);
            certificate.SelectedWeights = DkdCertificateTests.F1Weights();
            var (navigation, entities) = DkdSingleCalibrationTests.Navigation(item, certificate);
            var index = System.Array.FindIndex(item.Screens.Items, x => x.Name == "Decision");
            var device = (DeviceViewModel)entities[item.Screens.Items.Single(x => x.Name == "Device")];
            (device.IsSingleCalibration, device.StartingTemperature, device.AdjustmentsPerformed) = (false, 23, false);
            XrScResumeTests.Save(device);

            var pass = ClvNavigationTests.Walk(navigation, System.Array.FindIndex(item.Screens.Items, x => x.Name == "Equipment") + 1, index);
            foreach (var screen in pass.Select(x => entities[x]))
            {
                screen.InitializeViewModel();
                if (screen is NorreRo.Core.ViewModels.BaseTestRunViewModel<IDkdCertificate> run)
                    foreach (var (row, i) in DkdResumeTests.Rows(run).Select((x, i) => (x, i)))
                        row.Reading = (double)row.Reading + (i % 2 == 0 ? 0.002 : -0.001);
                XrScResumeTests.Save(screen);
            }
            var decision = (DecisionViewModel)entities[item.Screens.Items[index]];
            decision.InitializeViewModel();
            decision.EnteringView();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Complete);
            UspAlroLiaNavigationTests.Decide(decision);
            var final = (FinalViewModel)entities[item.Screens.Items.Last()];
            (final.NextCalibrationYears, final.NextCalibrationMonths) = (new(), new());
            final.InitializeViewModel();
            XrScResumeTests.Save(final);

            var filed = ModuleHost.Reloaded<DkdCertificate>(certificate);
            Assert.True(filed.Complete);
            Assert.Equal(UniqueOption.AsFoundOnly, filed.OptionsPerformed);
            Assert.Equal((23, false), (filed.AsFoundStartingTemperature, filed.Device.AsFoundAdjustmentsMade));
            Assert.Equal((null, false), (filed.AsLeftStartingTemperature, filed.Device.AsLeftAdjustmentsMade));
            Assert.Equal(new[] { "Eccentricity", "ErrorOfIndication", "Repeatability" }, pass.Select(x => x.Name));
        }
    }
}
