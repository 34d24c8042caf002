using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel;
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
        /// screen threw on the calibration without results, and a reading threw on its lost device ranges).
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
            foreach (var (indication, value) in screen.Execution.Indications.Skip(2).Zip(new[] { 126.4m, 125.0m }))
                indication.ConfirmCommand.Execute(value);
            Assert.Equal((126.4m, 101.4m, 0.11m), (screen.ReferenceGrossValue.Value, screen.ReferenceNetValue.Value, screen.MeasurementUncertainty.Value));
            Assert.True(await screen.Save(CancellationToken.None));
        }
    }
}
