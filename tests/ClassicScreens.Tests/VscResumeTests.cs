using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Vsc.Installers;
using NorreRo.Vsc.ViewModels;
using NorreRo.Vsc.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// VSC's strain load and repeatability screens on a resume: answered and saved, the certificate read back as a new
    /// process reads it, the screens restored as the navigation restores each logged screen, then saved again.
    /// </summary>
    [Collection("XR")]
    public class VscResumeTests
    {
        [Fact]
        public void A_resumed_vehicle_scale_shows_and_keeps_its_strain_load_and_repeatability_readings()
        {
            _ = XrScResumeTests.Wpf.Value;
            Resume();
        }

        [Fact]
        public void Fewer_rising_points_saved_again_store_each_point_once_with_its_series()
        {
            _ = XrScResumeTests.Wpf.Value;
            LowerRisingCount();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LowerRisingCount()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var module = ModuleHost.Certificate<IVsCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "VSC";
            var device = ModuleHost.Device(60000, 20);
            module.LoadDsmDevice(device, true);
            module.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Maintenance;
            module.VehicleScaleApplicableToleranceType = VehicleScaleApplicableToleranceTypes.InService;
            var certificate = ModuleHost.Reloaded<VsCertificate>(module);
            certificate.LoadDsmDevice(device, false);
            // As the test selection stores them: 5 rising and 3 falling points.
            certificate.PerformErrorOfIndication = true;
            certificate.ErrorOfIndication.IncreasingTestPoints = 5;
            certificate.ErrorOfIndication.PerformDecreasing = true;
            certificate.ErrorOfIndication.DecreasingTestPoints = 3;
            var screen = XrScResumeTests.Screen<ErrorOfIndicationViewModel, IVsCertificate>(certificate);
            screen.InitializeViewModel();
            var test = (ErrorOfIndicationTestViewModel)screen.GetTests().Single();
            foreach (var row in test.IncreasingReadings.Concat(test.DecreasingReadings))
                row.Reading = row.TestLoad = 10000 * row.TestPoint;
            XrScResumeTests.Save(screen);

            test.IncreasingTestPoints = 3;
            XrScResumeTests.Save(screen);

            Assert.Equal(new[] { (1, false), (2, false), (3, false), (4, true), (5, true), (6, true) },
                certificate.ErrorOfIndication.Test.TestPoints.OrderBy(x => x.TestPoint).Select(x => (x.TestPoint, x.IsDecreasing)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Resume()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var module = ModuleHost.Certificate<IVsCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "VSC";
            var device = ModuleHost.Device(60000, 20);
            module.LoadDsmDevice(device, true);
            module.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Maintenance;
            module.VehicleScaleApplicableToleranceType = VehicleScaleApplicableToleranceTypes.InService;
            var first = ModuleHost.Reloaded<VsCertificate>(module);
            first.LoadDsmDevice(device, false);
            // As the test selection stores them.
            first.PerformStrainLoad = first.PerformRepeatability = true;
            first.StrainLoad.TestPoints = 2;
            first.Repeatability.TestPoints = 3;
            var strainLoad = XrScResumeTests.Screen<StrainLoadViewModel, IVsCertificate>(first);
            var repeatability = XrScResumeTests.Screen<RepeatabilityViewModel, IVsCertificate>(first);
            strainLoad.InitializeViewModel();
            foreach (var row in ((StrainLoadTestViewModel)strainLoad.GetTests().Single()).Readings)
            {
                row.WeightsApplied = 10000 * row.TestPoint;
                row.ReferenceTestLoad = 5000;
                row.Reading = row.TotalLoadApplied + 20;
            }
            XrScResumeTests.Save(strainLoad);
            repeatability.InitializeViewModel();
            var test = (RepeatabilityTestViewModel)repeatability.GetTests().Single();
            test.TestLoad = 15000;
            foreach (var row in test.Readings)
                row.Reading = 15000 + 20 * (row.TestPoint % 2);
            XrScResumeTests.Save(repeatability);

            var resumed = ModuleHost.Reloaded<VsCertificate>(first);
            resumed.LoadDsmDevice(device, false);
            strainLoad = XrScResumeTests.Screen<StrainLoadViewModel, IVsCertificate>(resumed);
            repeatability = XrScResumeTests.Screen<RepeatabilityViewModel, IVsCertificate>(resumed);
            strainLoad.Restore(Options.AsFound);
            repeatability.Restore(Options.AsFound);
            test = (RepeatabilityTestViewModel)repeatability.GetTests().Single();

            Assert.Equal(new[] { (10000d, 5000d, 15020d), (20000d, 5000d, 25020d) },
                ((StrainLoadTestViewModel)strainLoad.GetTests().Single()).Readings.Select(x => (x.WeightsApplied, x.ReferenceTestLoad, x.Reading)));
            Assert.Equal(15000, test.TestLoad);
            Assert.Equal(new[] { 15020d, 15000d, 15020d }, test.Readings.Select(x => x.Reading));
            XrScResumeTests.Save(strainLoad);
            XrScResumeTests.Save(repeatability);
            Assert.Equal(new double?[] { 15020, 25020 }, resumed.StrainLoad.Test.TestPoints.Select(x => x.Reading.Actual));
            Assert.Equal(20, resumed.Repeatability.Test.MaximumError.Actual);
        }
    }
}
