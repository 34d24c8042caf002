using System.Linq;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels;
using NorreRo.CwPv.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices;
using Xunit;
using Specification = NorreRo.Core.Processes.Implementations.Specification;
using ToleranceDivision = NorreRo.Core.Processes.Implementations.ToleranceDivision;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Barcode, CwPv and XrPv as a new technician runs them; the walks themselves are BarcodeNavigationTests,
    /// CwPvBarcodeWalkTests and the XrPv resume tests: this holds the faults found walking them again.
    /// </summary>
    [Collection("XR")]
    public class CwPvSpeedUnitTests
    {
        /// <summary>
        /// A new technician's checkweigher (kg) verification: its dynamic weight test offers mm/min and in/min and takes
        /// the metric one for a metric device; the unit is stored with the test and shown again on a resume.
        /// </summary>
        [Fact]
        public void A_new_verification_takes_the_speed_unit_of_its_device_and_keeps_it_through_a_resume()
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDeviceService)))
                ModuleHost.Container.Register(Component.For<IDeviceService>().Instance(new PRIRONOR.TD.Contracts.Clients.Devices.Impl.DeviceServiceClient(
                    new System.ServiceModel.Channels.CustomBinding(), new System.ServiceModel.EndpointAddress("http://localhost/devices"),
                    new DataFolder(System.IO.Directory.CreateTempSubdirectory("cwpv").FullName))));
            var module = ModuleHost.Certificate<ICwPvCertificate>(new NorreRo.CwPv.Installers.CertificateInstaller());
            module.Code = module.StartCode = "CWPV";
            module.LoadDsmDevice(ModuleHost.Device(3, 0.001m), true);
            var certificate = ModuleHost.Reloaded<CwPvCertificate>(module);
            certificate.LoadDsmDevice(ModuleHost.Device(3, 0.001m), false);
            (certificate.SpecificationSource, certificate.ToleranceDivision) = (Specification.OIML, ToleranceDivision.SingleWithoutClassification);
            var screen = XrScResumeTests.Screen<DynamicWeightViewModel, ICwPvCertificate>(certificate);
            screen.InitializeViewModel();
            var test = (DynamicWeightTestViewModel)screen.GetTests().Single();

            Assert.Equal("mm/min", test.SpeedUnitOfMeasure);
            (test.Readings[0].NominalWeight, test.Readings[0].MeanValue, test.Readings[0].Speed) = (0.5, 0.5004, 60);
            XrScResumeTests.Save(screen);
            var resumed = ModuleHost.Reloaded<CwPvCertificate>(certificate);
            resumed.LoadDsmDevice(ModuleHost.Device(3, 0.001m), false);
            resumed.Resume();
            screen = XrScResumeTests.Screen<DynamicWeightViewModel, ICwPvCertificate>(resumed);
            screen.Restore(Options.None);

            Assert.Equal("mm/min", resumed.DynamicWeight.Tests.Single().SpeedUnitOfMeasure);
            Assert.Equal("mm/min", ((DynamicWeightTestViewModel)screen.GetTests().Single()).SpeedUnitOfMeasure);
        }
    }
}
