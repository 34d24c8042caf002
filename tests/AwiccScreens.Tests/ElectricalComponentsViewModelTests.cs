using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Screens.ElectricalComponents;
using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel;
using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The electrical components screen and its sections, registered by name as the module's screens installer
    /// registers them (that installer scans the WPF assembly), over the application layer's real handlers.
    /// </summary>
    public sealed class ElectricalComponentsViewModelTests : IDisposable
    {

        private readonly AwiccHost _host = new AwiccHost();

        public ElectricalComponentsViewModelTests() => _host.Container.Register(
            Component.For<IWizardViewModel>().ImplementedBy<ElectricalComponentsViewModel>().LifestyleTransient().Named("ELECTRICAL-COMPONENTS"),
            Component.For<IScreenElement>().ImplementedBy<SystemControlTypeViewModel>().Named("ELECTRICAL-COMPONENTS-SYSTEMCONTROLTYPE").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<IpcViewModel>().Named("ELECTRICAL-COMPONENTS-IPC").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<LoadcellViewModel>().Named("ELECTRICAL-COMPONENTS-LOADCELL").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<MotorViewModel>().Named("ELECTRICAL-COMPONENTS-MOTOR").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<RtcViewModel>().Named("ELECTRICAL-COMPONENTS-RTC").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<TerminalViewModel>().Named("ELECTRICAL-COMPONENTS-TERMINAL").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<JunctionBoxViewModel>().Named("ELECTRICAL-COMPONENTS-JUNCTIONBOX").LifestyleTransient(),
            Component.For<ElectricalComponentsTranslation>(),
            Component.For<IDirectConnectionService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDirectConnectionService>(new Unused())));

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task On_a_new_certificate_the_screen_opens_with_each_missing_entry_marked_and_cannot_go_on()
        {
            await _host.CreateCertificate();
            var screen = (ElectricalComponentsViewModel)_host.Container.Resolve<IWizardViewModel>("ELECTRICAL-COMPONENTS");

            await screen.Initialize(CancellationToken.None);

            Assert.True(screen.RtcViewModel.Version.HasErrors);
            Assert.True(screen.MotorViewModel.Model.HasErrors);
            Assert.False(screen.IsValid);
        }
    }
}
