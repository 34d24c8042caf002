using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Screens.Device;
using NorreRo.AWICC.Screens.MethodSelection;
using NorreRo.AWICC.Screens.MethodSelection.ViewModel;
using NorreRo.AWICC.Screens.MethodSelection.ViewModel.Factories;
using NorreRo.AWICC.ScreenElements.ViewModel;
using NorreRo.CommonUi;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The METHOD-SELECTION step (services to perform, tolerances to apply, test methods, test plan), registered by name
    /// as the module's screens installer registers it, over the application layer's real handlers, for new devices of
    /// the registry.
    /// </summary>
    public sealed class MethodSelectionScreenTests : IDisposable
    {

        /// <summary> The certificate remarks dialog as a user answers it: the first reason of each list the plan asks for, OK. </summary>
        private sealed class RemarksDialog : IVisualizationService
        {
            public bool ShowModalWorkspace(IWorkspaceModel workspaceModel, Func<IWorkspaceModel, Task> onLoaded = null, bool closeButtonVisible = true,
                System.Windows.Window owner = null)
            {
                var remarks = ((MethodSelectionCertificateRemarksViewModel)workspaceModel).MethodSelectionCertificateRemarksElementViewModel;
                remarks.Initialize(CancellationToken.None).GetAwaiter().GetResult();
                remarks.EccentricityTestReason.Value = remarks.EccentricityReasons.First();
                remarks.ReproducibilityTestReason.Value = remarks.ReproducibilityReasons.First();
                remarks.NotAllConveyorsSelectedReason.Value = remarks.NotAllConveyorsSelectedReasons.First();
                return remarks.Save().GetAwaiter().GetResult();
            }

            public Task ShowWorkspace(IWorkspaceModel workspaceModel, bool useSingleWindow = true) => Task.CompletedTask;
            public Task HideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
            public Task UnhideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
        }

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public MethodSelectionScreenTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> Device 42 as a user's registry gives it (manufacturer and asset number left empty), new certificate created. </summary>
        private async Task NewCertificate(params AutomaticWeighing.Range[] ranges)
        {
            _first.RegistryDevice(ranges);
            await _host.CreateCertificate();
        }

        /// <summary> The screen as the workflow resolves it, its elements by name as the screens installer registers them. </summary>
        private MethodSelectionViewModel Screen()
        {
            var proxies = new ProxyGenerator();
            _host.Container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<MethodSelectionViewModel>().Named("METHOD-SELECTION").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<ServicesToPerformViewModel>().Named("METHOD-SELECTION-SERVICES-TO-PERFORM").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<TolerancesToApplyViewModel>().Named("METHOD-SELECTION-TOLERANCES-TO-APPLY").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<TestMethodsViewModel>().Named("METHOD-SELECTION-TEST-METHODS").LifestyleTransient(),
                Component.For<TestPlanConveyorConfigurationViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<TestPlanMatrixViewModel>().Named("METHOD-SELECTION-TEST-PLAN-MATRIX").LifestyleTransient(),
                Component.For<ITestPlanMatrixViewModelFactory>().AsFactory(),
                Component.For<ICertificateRemarksFactory>().AsFactory(),
                Component.For<MethodSelectionCertificateRemarksViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MethodSelectionCertificateRemarksElementViewModel>().Named("METHOD-SELECTION-CERTIFICATE-REMARKS").LifestyleTransient(),
                Component.For<MethodSelectionTranslations>(), Component.For<MethodSelectionValidationsTranslations>(),
                Component.For<MethodSelectionCertificateRemarksTranslations>(), Component.For<CommonTranslations>(), Component.For<DeviceTranslations>(),
                Component.For<IVisualizationService>().Instance(new RemarksDialog()),
                Component.For<IDialogService>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IDialogService>(new Unused())));
            return (MethodSelectionViewModel)_host.Container.Resolve<IWizardViewModel>("METHOD-SELECTION");
        }

        /// <summary>
        /// A 600 g checkweigher (d = e = 0.1 g): the screen opens with the dynamic calibration locked on; the user adds
        /// the static calibration and preventive maintenance, legal verification with the OIML initial tolerance and MID,
        /// USB readings through a control instrument other than the AWI and the dynamic eccentricity test; Next takes
        /// the remarks the plan asks for, and the choices come back on the screen of the certificate resumed in a new process.
        /// </summary>
        [Fact]
        public async Task The_users_method_selection_is_accepted_and_comes_back_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            var screen = Screen();
            await screen.Initialize(CancellationToken.None);
            Assert.True(screen.ServicesViewModel.DynamicCalibration.Value && screen.ServicesViewModel.DynamicCalibration.IsReadonly);

            screen.ServicesViewModel.StaticCalibration.Value = true;
            screen.ServicesViewModel.PreventiveMaintenance.Value = true;
            screen.TolerancesViewModel.OimlInitial.Value = true;
            screen.ServicesViewModel.LegalVerification.Value = true;
            screen.ServicesViewModel.MID.Value = true;
            screen.TestMethodsViewModel.IndicationCollectMethod.Value = "USB";
            screen.TestMethodsViewModel.UseNonAWIControlInstrument.Value = true;
            screen.TestPlanMatrixViewModel.SetAllDynamicEccentricityConfigurationCommand.Execute(true);
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));

            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            screen = Screen();
            await screen.Initialize(CancellationToken.None);
            var services = screen.ServicesViewModel;
            Assert.Equal((true, true, true, true, false), (services.StaticCalibration.Value, services.PreventiveMaintenance.Value, services.LegalVerification.Value, services.MID.Value, services.LegalCertification.Value));
            Assert.True(screen.TolerancesViewModel.OimlInitial.Value);
            Assert.Equal(("USB", true), (screen.TestMethodsViewModel.IndicationCollectMethod.Value, screen.TestMethodsViewModel.UseNonAWIControlInstrument.Value));
            Assert.True(screen.TestPlanMatrixViewModel.ConveyorConfigurationItems.Single().ConfigureDynamicEccentricity.Value);
            Assert.True(screen.IsValid);
        }

        /// <summary>
        /// A 3000 g checkweigher of two ranges and no e: opened, no tolerance is chosen and each choice says so, so Next
        /// is refused (the tolerances' errors named no choice of the screen, which let Next pass with the method
        /// selection left uncompleted); with a custom tolerance chosen Next goes on.
        /// </summary>
        [Fact]
        public async Task Next_is_refused_until_a_tolerance_is_chosen()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            var screen = Screen();
            await screen.Initialize(CancellationToken.None);

            Assert.False(screen.TolerancesViewModel.CustomTolerance.IsValid);
            Assert.False(await screen.Save(CancellationToken.None));
            screen.TolerancesViewModel.CustomTolerance.Value = true;
            Assert.True(await screen.Save(CancellationToken.None));
        }

        /// <summary>
        /// A 600 g checkweigher with e: a custom tolerance chosen before legal verification is ticked is refused (legal
        /// services take an OIML tolerance), and Next with it.
        /// </summary>
        [Fact]
        public async Task Legal_verification_refuses_a_tolerance_other_than_OIML()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            var screen = Screen();
            await screen.Initialize(CancellationToken.None);

            screen.TolerancesViewModel.CustomTolerance.Value = true;
            screen.ServicesViewModel.LegalVerification.Value = true;
            Assert.False(screen.TolerancesViewModel.CustomTolerance.IsValid);
            Assert.False(await screen.Save(CancellationToken.None));
        }

        /// <summary>
        /// Legal verification and legal certification ticked together are refused with the screen's text for it (the
        /// error carried no code, so the screen showed "LegalVerification is not valid").
        /// </summary>
        [Fact]
        public async Task Legal_verification_and_certification_together_are_refused_with_their_text()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            var screen = Screen();
            await screen.Initialize(CancellationToken.None);

            screen.TolerancesViewModel.OimlInService.Value = true;
            screen.ServicesViewModel.LegalCertification.Value = true;
            screen.ServicesViewModel.LegalVerification.Value = true;
            Assert.Equal(new MethodSelectionValidationsTranslations().LegalVerificationLegalCertificationExclusive,
                Assert.Single(screen.ServicesViewModel.LegalVerification.Errors).Value);
            Assert.False(await screen.Save(CancellationToken.None));
        }
    }
}
