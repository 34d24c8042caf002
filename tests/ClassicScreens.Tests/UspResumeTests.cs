using System.Runtime.CompilerServices;
using NorreRo.Usp.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.USP.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// USP's device screen on a resume, for a device whose last completed certificate named its terminal: the
    /// terminal entered on this certificate, saved, the certificate read back as a new process reads it, the screen
    /// restored and saved again.
    /// </summary>
    [Collection("XR")]
    public class UspResumeTests
    {
        [Fact]
        public void A_resumed_calibration_shows_and_keeps_the_terminal_entered_on_it()
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            // Installed as the program installs it, in a container of its own under the host's (another module's
            // installer here registers its certificate under the same name).
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new NorreRo.Usp.Installers.CertificateInstaller());
            var module = container.Resolve<IUspCertificate>();
            module.Code = module.StartCode = "USPM";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            module.Device.TerminalModel = "IND570";
            ((UspCertificate)module).SaveSpecification();
            var first = ModuleHost.Reloaded<UspCertificate>(module);
            first.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            first.CertificateId = "TECH-001-USPM";
            var device = XrScResumeTests.Screen<DeviceViewModel, IUspCertificate>(first);
            device.InitializeViewModel();
            Assert.Equal("IND570", device.TerminalModel);
            device.TerminalModel = "IND780";
            XrScResumeTests.Save(device);

            var resumed = ModuleHost.Reloaded<UspCertificate>(first);
            resumed.LoadDsmDevice(ModuleHost.Device(15, 0.01m), false);
            resumed.Resume();
            device = XrScResumeTests.Screen<DeviceViewModel, IUspCertificate>(resumed);
            device.Restore(Options.None);

            Assert.Equal("IND780", device.TerminalModel);
            XrScResumeTests.Save(device);
            Assert.Equal("IND780", resumed.Device.TerminalModel);
        }
    }
}
