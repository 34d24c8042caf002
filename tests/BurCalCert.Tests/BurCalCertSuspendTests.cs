using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels;
using NorreRo.BurCalCert.Workflow;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace BurCalCert.Tests
{
    public sealed class BurCalCertSuspendTests : System.IDisposable
    {
        private const string Id = "TECH-001-121326-BurCalCert";
        private readonly BurCalCertFixture _first = new(), _next = new();

        public void Dispose()
        {
            _first.Dispose();
            _next.Dispose();
        }

        /// <summary>
        /// The wizard window of one run: the module's burette screen on its step, a placeholder screen on the others
        /// (the window stand-in's), each screen initialized when shown as the module's master does.
        /// </summary>
        private sealed class Window : WorkspaceModel, IMasterWizardViewModel, IWizardViewModelFactory
        {
            private readonly WizardWindow _placeholders = new();
            private readonly BurCalCertFixture _run;
            public readonly Navigation Navigation = new();
            public Window(BurCalCertFixture run) => _run = run;
            public IWizardViewModel Current { get; private set; }
            public IHeaderModel HeaderModel => null;
            public IHeaderModel DefaultHeaderModel => null;
            public void SetHeaderContent(IInitializable headerContent) { }
            public void SetFooterContent(IInitializable footerContent) { }
            public Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken) => (Current = wizardScreen.Model).Initialize(cancellationToken);
            public TModel CreateModel<TModel>() where TModel : IWizardViewModel => throw new System.NotSupportedException();
            public void ReleaseModel(IWizardViewModel model) { }

            public TModel CreateModel<TModel>(string name) where TModel : IWizardViewModel => name != "BURETTE-CALIBRATION" ? _placeholders.CreateModel<TModel>(name)
                : (TModel)(IWizardViewModel)new BuretteScreenViewModel(_run.Container.Resolve<IRequestCourier>(),
                    _run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.IApplicationEventSubscriptionManager>(),
                    new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<NorreRo.CommonUi.Titrators.Workflow.Restart.IRestartTestService>(),
                    new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<NorreRo.BurCalCert.Lars.IDirectConnectionServiceFactory>(),
                    Castle.Core.Logging.NullLogger.Instance, new NorreRo.BurCalCert.Screens.BuretteCalibration.BuretteScreenTranslations());

            /// <summary> The certificate's workflow in this window, over the run's services. </summary>
            public BurCalCertWorkflow Certificate()
            {
                var container = _run.Container.Install(new PRIRONOR.Translations.Windsor.TranslationsInstaller()).Register(Component.For<IDialogContextFactory>()
                    .ImplementedBy<DialogContextFactory>(), Component.For<IDialogContextResolver>().AsFactory(), Component.For(typeof(IDialogContext<>)).ImplementedBy(typeof(DialogContext<>)).LifestyleTransient());
                return new BurCalCertWorkflow(new Navigation.Scope(), null, new NoMasterContent(), new WizardModelInteractionBroker(this, _placeholders, _placeholders, _placeholders),
                    this, Navigation.Automation, container.Resolve<IDialogContextFactory>(), Navigation.Hub, new ScreenMonitorService<TestId>(container.Resolve<IMediator>()),
                    container.Resolve<ITranslationFactory>(), container.Resolve<IRequestCourier>());
            }

            public BuretteScreenViewModel Burette => Assert.IsType<BuretteScreenViewModel>(Current);
        }

        private sealed class NoMasterContent : NorreRo.BurCalCert.Master.Factories.IMasterContentModelFactory
        {
            public NorreRo.BurCalCert.Master.Header.HeaderContentModel CreateHeader() => null;
            public NorreRo.BurCalCert.Master.Footer.FooterContentModel CreateFooter() => null;
        }

        /// <summary> A group weighed through the screen at its nominal volume (its configuration already sent to LARS). </summary>
        private static async Task Fetch(BuretteMeasurementsViewModel group) =>
            Assert.True((await group.OnTestResultFetchSuccess(new BuretteCalibrationMeasurementsGroupDto(LarsActionsState.ReadyForGetResults, group.WeightAt, group.Type, false,
                Enumerable.Range(1, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(group.WeightAt)).Select(i => new BuretteCalibrationMeasurementDto(i,
                    group.WeightAt == BuretteCalibrationCategory.WeightAt10 ? 1m : group.WeightAt == BuretteCalibrationCategory.WeightAt50 ? 5m : 10m)).ToArray()),
                CancellationToken.None)).IsSuccess);

        /// <summary>
        /// A new certificate walked to its burette screen: while a group waits for its results (its order sent to LARS
        /// from this run only) the wizard refuses Suspend, once the group is weighed it suspends; the next run (a new
        /// container) resumes it on the burette screen, where the rest is weighed and the certificate finished.
        /// </summary>
        [Fact]
        public async Task A_certificate_suspended_from_its_burette_screen_is_resumed_there_and_finished()
        {
            await CertificateJobTests.Succeeds(_first.Container.Resolve<IMediator>(), CertificateJobTests.NewCertificate());
            var state = new BurCalCertWorkflowState(Id, null);
            var window = new Window(_first);
            var run = window.Certificate().Run(state, CancellationToken.None);
            await window.Navigation.Next(3);
            await CertificateJobTests.Succeeds(_first.Container.Resolve<IMediator>(), new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m,
                    CertifiedVolumeAt100 = 10m, UncertaintyAt10 = 2m, UncertaintyAt50 = 2m, UncertaintyAt100 = 2m }
            }));
            await window.Navigation.Next();
            var suspend = new NorreRo.Engine.ViewModels.Wizard.Navigation.Commands.SuspendWorkflowCommand(window.Navigation.Hub);
            await window.Burette.ReferenceMeasurementsAt10.OnSentConfigSuccess(CancellationToken.None);
            Assert.False(suspend.CanExecute(null));
            await Fetch(window.Burette.ReferenceMeasurementsAt10);
            Assert.True(suspend.CanExecute(null));
            suspend.Execute(null);
            Assert.Equal(WorkflowResult.Suspended, await run);

            var file = await _first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);
            var mediator = _next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.ResumeCertificateCommand(42, Id, file, "BurCalCert"));
            window = new Window(_next);
            run = window.Certificate().Resume(state, CancellationToken.None);
            var screen = window.Burette;
            Assert.Equal(LarsActionsState.Succeeded, screen.ReferenceMeasurementsAt10.LarsActionsProvider.State);
            foreach (var group in new[] { screen.ReferenceMeasurementsAt50, screen.ReferenceMeasurementsAt100, screen.SeriesMeasurementsAt10, screen.SeriesMeasurementsAt50, screen.SeriesMeasurementsAt100 })
            {
                await group.OnSentConfigSuccess(CancellationToken.None);
                await Fetch(group);
            }
            await window.Navigation.Next();
            await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.SaveDeviceLocationCommand(
                new NorreRo.Common.Application.Titrators.Devices.Dtos.DeviceLocationDto("B", "1", "R")));
            await window.Navigation.Hub.FinishWorkflow();
            Assert.Equal(WorkflowResult.Finished, await run);
        }
    }
}
