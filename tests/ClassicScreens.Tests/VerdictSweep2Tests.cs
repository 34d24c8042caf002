using System.Linq;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels;
using NorreRo.CwPv.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Devices;
using Xunit;
using Specification = NorreRo.Core.Processes.Implementations.Specification;
using ToleranceDivision = NorreRo.Core.Processes.Implementations.ToleranceDivision;

namespace ClassicScreens.Tests
{
    /// <summary> Verdicts of the assigned modules' readings judged on their limits, as the screens judge them. </summary>
    [Collection("XR")]
    public class VerdictSweep2Tests
    {
        [Fact]
        public void CwPv_dynamic_weight_rows_on_their_limits_warn_as_linearity_and_corner_load_do_and_still_pass()
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDeviceService)))
                ModuleHost.Container.Register(Component.For<IDeviceService>().Instance(new PRIRONOR.TD.Contracts.Clients.Devices.Impl.DeviceServiceClient(
                    new System.ServiceModel.Channels.CustomBinding(), new System.ServiceModel.EndpointAddress("http://localhost/devices"),
                    new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(System.IO.Directory.CreateTempSubdirectory("cwpv").FullName))));
            // A checkweigher of 3 kg, d = e = 1 g, class XIII(1); 500 g packages: mean error 0.5 g, standard deviation 0.8 g.
            var device = ModuleHost.Device(3, 0.001m);
            device.DeviceConfigurationWeighingData.Class = "XIII(1)";
            var certificate = ModuleHost.Certificate<ICwPvCertificate>(new NorreRo.CwPv.Installers.CertificateInstaller());
            certificate.Code = certificate.StartCode = "CWPV";
            certificate.LoadDsmDevice(device, true);
            certificate.SpecificationSource = Specification.OIML;
            certificate.ToleranceDivision = ToleranceDivision.SingleWithoutClassification;
            var screen = XrScResumeTests.Screen<DynamicWeightViewModel, ICwPvCertificate>(certificate);
            screen.InitializeViewModel();
            var dynamic = (DynamicWeightTestViewModel)screen.GetTests().Single();
            dynamic.NumberOfReadings = 3;
            // Mean 0.5 g above and below nominal (on the limit), then 0.6 g below (beyond); deviations on, inside, beyond.
            foreach (var (row, mean, deviation) in dynamic.Readings.Zip(new[] { (0.5005, 0.0008), (0.4995, 0.0003), (0.4994, 0.0009) }, (r, x) => (r, x.Item1, x.Item2)))
                (row.NominalWeight, row.MeanValue, row.Deviation, row.Product, row.ProductNumber) = (0.5, mean, deviation, "Flour", "P-1");

            Assert.Equal(new[] { (IndicationResult.Warn, IndicationResult.Warn, IndicationResult.Pass), (IndicationResult.Warn, IndicationResult.Pass, IndicationResult.Pass),
                (IndicationResult.Fail, IndicationResult.Fail, IndicationResult.Fail) }, dynamic.Readings.Select(x => (x.MeanValueResult, x.DeviationResult, x.Result)));
            XrScResumeTests.Save(screen);
            var saved = certificate.DynamicWeight.Tests.Single();
            Assert.Equal(new[] { IndicationResult.Warn, IndicationResult.Pass, IndicationResult.Fail }, saved.Readings.Select(x => x.DeviationResult));
            Assert.Equal(IndicationResult.Fail, saved.Result);
        }
    }
}
