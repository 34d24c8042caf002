using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary> A package calibration suspended partway, resumed in a new process and finished there, through the package calibration screen's steps. </summary>
    public sealed class PackageCalibrationResumeTests
    {
        /// <summary>
        /// The 600 g checkweigher and the 100 g + 25 g package of <see cref="PackageEccentricityScreenTests"/>: the load of
        /// 125 g typed and A, B read (124.9, 126.3 g), then suspended; resumed, the other B, A are read (126.4, 125.0 g) and
        /// the results are those of the calibration made in one process, 126.4 g gross, 101.4 g net, U 0.11 g (the progress
        /// screen threw on the calibration without results, and a reading threw on its lost device ranges). The load keeps
        /// its weights (100 + 20 + 5 g) on the screen and in the completed file (the resumed screen showed 125 g of no
        /// weights and stored it so: the package kept neither its load nor its weights in the file).
        /// </summary>
        [Fact]
        public async Task A_package_calibration_suspended_partway_is_finished_after_resume_with_the_results_of_one_process()
        {
            using var steps = new PackageEccentricityScreenTests();
            await steps.NewCertificate(100m, 25m, true, new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            steps.Register();
            (await steps.CalibratePackage(125m, 124.9m, 126.3m)).Dispose();

            await steps.SuspendAndResume();
            var screen = await steps.Open<PackageCalibrationViewModel>("PACKAGE-CALIBRATION-SCREEN");
            var weights = new[] { WeightId.Create("WS-1", 100m, 2).Value, WeightId.Create("WS-1", 20m, 3).Value, WeightId.Create("WS-1", 5m, 4).Value };
            Assert.Equal(125m, screen.ReferenceWeightsTestLoadViewModel.Load.Value);
            Assert.Equal(weights, screen.ReferenceWeightsTestLoadViewModel.UsedWeights);
            foreach (var (indication, value) in screen.Execution.Indications.Skip(2).Zip(new[] { 126.4m, 125.0m }))
                indication.ConfirmCommand.Execute(value);
            Assert.Equal((126.4m, 101.4m, 0.11m), (screen.ReferenceGrossValue.Value, screen.ReferenceNetValue.Value, screen.MeasurementUncertainty.Value));
            Assert.True(await screen.Save(CancellationToken.None));
            await WritesPace.Done();
            var stored = JsonConvert.DeserializeObject<CertificateDataModel>(File.ReadAllText(Path.Combine(steps.CertificatesFolder, "C-42.json"))).TestLoadCalibrationTests[0];
            Assert.True(stored.Completed);
            Assert.Equal(new[] { 100m, 20m, 5m }, stored.NominalWeight.WeightIds.Select(w => w.Nominal.OriginalValue));
        }
    }
}
