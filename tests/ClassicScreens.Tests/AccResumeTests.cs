using System.Linq;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Acc;
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ACC's error of indication screen on a resume: its loads and tares changed and its readings entered and saved, the
    /// certificate read back as a new process reads it, the screen restored as the navigation restores each logged
    /// screen, then saved again.
    /// </summary>
    [Collection("XR")]
    public class AccResumeTests
    {
        /// <summary>
        /// The module's certificate installer as the item's assembly runs it; the common UI components it installs scan
        /// a WPF assembly, which does not load here, so what it registers after them is registered as it does.
        /// </summary>
        private sealed class AccInstaller : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store)
            {
                try { new NorreRo.Acc.Installers.CertificateInstaller().Install(container, store); }
                catch (System.IO.FileNotFoundException) { }
                container.Register(Component.For<ICertificateFactory>().ImplementedBy<AccCertificateFactory>().LifestyleSingleton(),
                    Component.For<IWeighingDeviceConfigurationRepository>().Forward<ICertificateConfigurationRepository>()
                        .ImplementedBy<AccCertificateConfigurationRepository>().LifestyleSingleton(),
                    Component.For<AutoMapper.Profile>().ImplementedBy<AccProfile>().LifestyleSingleton());
            }
        }

        [Fact]
        public void A_resumed_error_of_indication_shows_and_keeps_its_loads_and_tares()
        {
            _ = XrScResumeTests.Wpf.Value;
            Resume();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Resume()
        {
            var module = ModuleHost.Certificate<AccCertificate>(new AccInstaller());
            module.InitializeData(true);
            module.Code = module.StartCode = "ACC";
            var device = ModuleHost.Device(6.2m, 0.00001m);
            module.LoadDsmDevice(device, true);
            var first = ModuleHost.Reloaded<AccCertificate>(module, typeof(AccCertificateFactory));
            first.LoadDsmDevice(device, false);
            var screen = XrScResumeTests.Screen<ErrorOfIndicationViewModel, IAccCertificate>(first);
            screen.StoredOption = Options.AsFound;
            screen.InitializeViewModel();
            foreach (var row in ((ErrorOfIndicationTestViewModel)screen.GetTests().Single()).Readings)
            {
                row.TestLoad += 0.1;
                row.Tare = 0.5;
                row.Reading = row.TestLoad + 0.00002;
            }
            XrScResumeTests.Save(screen);
            var stored = first.ErrorOfIndication.Tests.Single().Readings.Select(x => (x.TestLoad.Actual, x.Tare.Actual, x.AsFound.Value.Actual)).ToList();

            var resumed = ModuleHost.Reloaded<AccCertificate>(first, typeof(AccCertificateFactory));
            resumed.LoadDsmDevice(device, false);
            screen = XrScResumeTests.Screen<ErrorOfIndicationViewModel, IAccCertificate>(resumed);
            screen.Restore(Options.AsFound);

            Assert.Equal(stored, ((ErrorOfIndicationTestViewModel)screen.GetTests().Single()).Readings.Select(x => ((double?)x.TestLoad, x.Tare, x.Indication)));
            XrScResumeTests.Save(screen);
            Assert.Equal(stored, resumed.ErrorOfIndication.Tests.Single().Readings.Select(x => (x.TestLoad.Actual, x.Tare.Actual, x.AsFound.Value.Actual)));
        }
    }
}
