using System.Linq;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using NorreRo.Core.ViewModels;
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
    /// <summary>
    /// CwPv's check and test screens on a resume: answered and saved, the certificate read back as a new process
    /// reads it (its device loaded again without overwriting), the screens restored, then saved again.
    /// </summary>
    [Collection("XR")]
    public class CwPvResumeTests
    {
        private static T Screen<T>(ICwPvCertificate certificate) where T : MiraCalBaseViewModel<ICwPvCertificate> =>
            XrScResumeTests.Screen<T, ICwPvCertificate>(certificate);

        private static MiraCalBaseViewModel[] Screens(ICwPvCertificate certificate) => new MiraCalBaseViewModel[]
        {
            Screen<SystemCheckViewModel>(certificate), Screen<FunctionTestsViewModel>(certificate),
            Screen<CornerLoadViewModel>(certificate), Screen<DynamicWeightViewModel>(certificate),
        };

        [Fact]
        public void A_resumed_verification_shows_and_keeps_its_checks_and_readings()
        {
            _ = XrScResumeTests.Wpf.Value;
            // The lookups' root is the program's folder (the CLV tests' set-up registers it).
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDeviceService)))
                ModuleHost.Container.Register(Component.For<IDeviceService>().Instance(new PRIRONOR.TD.Contracts.Clients.Devices.Impl.DeviceServiceClient(
                    new System.ServiceModel.Channels.CustomBinding(), new System.ServiceModel.EndpointAddress("http://localhost/devices"),
                    new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(System.IO.Directory.CreateTempSubdirectory("cwpv").FullName))));
            var module = ModuleHost.Certificate<ICwPvCertificate>(new NorreRo.CwPv.Installers.CertificateInstaller());
            module.Code = module.StartCode = "CWPV";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            var first = ModuleHost.Reloaded<CwPvCertificate>(module);
            first.LoadDsmDevice(ModuleHost.Device(15, 0.01m), false);
            first.SpecificationSource = Specification.OIML;
            first.ToleranceDivision = ToleranceDivision.SingleWithoutClassification;
            var screens = Screens(first);
            foreach (var screen in screens)
                screen.InitializeViewModel();
            var check = (SystemCheckViewModel)screens[0];
            check.BeltTrack = SystemCheck.Failed;
            check.RemarkAndRecommendation = "Belt frayed";
            ((FunctionTestsViewModel)screens[1]).Feedback = SystemCheck.NA;
            var corner = (CornerLoadTestViewModel)((CornerLoadViewModel)screens[2]).GetTests().Single();
            corner.TestLoad = 5;
            corner.Readings[2].Reading = 5.03;
            var dynamic = (DynamicWeightTestViewModel)((DynamicWeightViewModel)screens[3]).GetTests().Single();
            dynamic.NumberOfReadings = 2;
            dynamic.Readings[1].NominalWeight = 2;
            dynamic.Readings[1].MeanValue = 2.01;
            dynamic.Readings[1].Product = "Flour";
            foreach (var screen in screens)
                XrScResumeTests.Save(screen);

            var resumed = ModuleHost.Reloaded<CwPvCertificate>(first);
            resumed.LoadDsmDevice(ModuleHost.Device(15, 0.01m), false);
            resumed.Resume();
            screens = Screens(resumed);
            foreach (var screen in screens)
                screen.Restore(Options.None);
            corner = (CornerLoadTestViewModel)((CornerLoadViewModel)screens[2]).GetTests().Single();
            dynamic = (DynamicWeightTestViewModel)((DynamicWeightViewModel)screens[3]).GetTests().Single();

            Assert.Equal(SystemCheck.Failed, ((SystemCheckViewModel)screens[0]).BeltTrack);
            Assert.Equal("Belt frayed", ((SystemCheckViewModel)screens[0]).RemarkAndRecommendation);
            Assert.Equal(SystemCheck.NA, ((FunctionTestsViewModel)screens[1]).Feedback);
            Assert.Equal(new[] { 5, 5, 5.03, 5, 5 }, corner.Readings.Select(x => x.Reading));
            Assert.Equal(new double?[] { 0, 2.01 }, dynamic.Readings.Select(x => x.MeanValue));
            Assert.Equal("Flour", dynamic.Readings[1].Product);
            foreach (var screen in screens)
                XrScResumeTests.Save(screen);
            Assert.Equal(SystemCheck.Failed, resumed.SystemChecks.BeltTrack);
            Assert.Equal(SystemCheck.NA, resumed.SystemFunctionalTest.Feedback);
            Assert.Equal(5.03, resumed.CornerLoad.Tests.Single().Readings[2].Value.Actual);
            Assert.Equal(2.01, resumed.DynamicWeight.Tests.Single().Readings[1].MeanValue.Actual);
        }
    }
}
