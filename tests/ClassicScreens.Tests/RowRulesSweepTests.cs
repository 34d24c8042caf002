using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.AlroLia.ViewModels;
using NorreRo.AlroLia.ViewModels.Tests;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.Common.Models;
using Xunit;
using Vsc = NorreRo.Vsc.ViewModels;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The classic test screens whose rows carry rules of their own: a new certificate from its item, the screen entered
    /// right (every field verified, as the view tells it), then a row's load put beyond the capacity keeps Next disabled.
    /// </summary>
    [Collection("XR")]
    public class RowRulesSweepTests
    {
        [Fact]
        public void An_alrolia_weighing_performance_point_beyond_the_capacity_keeps_Next_disabled()
        {
            var certificate = XrScVscNavigationTests.Start<AlroLiaCertificate>("ALROLIA", new NorreRo.AlroLia.Installers.CertificateInstaller(), NewDevice(11));
            // As the method screen stores them.
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Reverification;
            certificate.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOIMLToleranceTypes.InService;
            var performance = Entered<WeighingPerformanceViewModel, IOVscCertificate>("ALROLIA", certificate);
            var test = (WeighingPerformanceTestViewModel)performance.GetTests().Single();
            foreach (var (reading, i) in test.IncreasingReadings.Select((x, i) => (x, i)))
                reading.Reading = reading.TestLoad = 10000 * (i + 1);
            foreach (var (reading, i) in test.DecreasingReadings.Select((x, i) => (x, i)))
                reading.Reading = reading.TestLoad = 10000 * (test.DecreasingReadings.Count - i);
            test.IsFocusValid = true;
            Assert.True(performance.IsValid);
            test.IncreasingReadings.Last().TestLoad = 70000; // beyond 60 t and its 5 % allowance
            Assert.False(performance.IsValid);
        }

        [Fact]
        public void A_vehicle_scale_error_of_indication_point_beyond_the_capacity_keeps_Next_disabled()
        {
            var certificate = XrScVscNavigationTests.Start<PRIRONOR.Certificates.VSC.Models.VsCertificate>("VSC", new NorreRo.Vsc.Installers.CertificateInstaller(), NewDevice(12));
            certificate.VehicleScaleCertificateType = PRIRONOR.Certificates.VSC.Models.VehicleScaleCertificateTypes.Maintenance;
            certificate.VehicleScaleApplicableToleranceType = PRIRONOR.Certificates.VSC.Models.VehicleScaleApplicableToleranceTypes.InService;
            var screen = Entered<Vsc.ErrorOfIndicationViewModel, PRIRONOR.Certificates.VSC.Models.IVsCertificate>("VSC", certificate);
            var test = (Vsc.Tests.ErrorOfIndicationTestViewModel)screen.GetTests().Single();
            foreach (var point in test.IncreasingReadings)
                point.Reading = point.TestLoad = 10000 * point.TestPoint;
            test.IsFocusValid = true;
            Assert.True(screen.IsValid);
            test.IncreasingReadings.Last().TestLoad = 70000;
            Assert.False(screen.IsValid);
        }

        /// <summary> A new 60 t scale (d = 20 kg): no specification stored from an earlier certificate of it. </summary>
        private static PRIRONOR.Certificates.Common.ArmService.Device NewDevice(int id)
        {
            var device = ModuleHost.Device(60000, 20);
            device.Id = id;
            return device;
        }

        /// <summary> The item's test selection saved as it stands, then the test screen entered. </summary>
        private static T Entered<T, TCertificate>(string code, TCertificate certificate) where T : NorreRo.Core.ViewModels.MiraCalBaseViewModel<TCertificate>
            where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            var selection = XrScVscNavigationTests.Screen(ModuleHost.Item(code), "TestSelection", certificate, System.IO.Directory.CreateTempSubdirectory("queue-reports").FullName);
            selection.InitializeViewModel();
            XrScResumeTests.Save(selection);
            var screen = XrScResumeTests.Screen<T, TCertificate>(certificate);
            screen.InitializeViewModel();
            return screen;
        }
    }
}
