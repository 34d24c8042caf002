using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.BTR.Workflow;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using Xunit;
using ArmDevice = PRIRONOR.Certificates.Common.ArmService.Device;

namespace Btr.Tests
{
    /// <summary>
    /// BTR's certificate workflow and its devices' test sub-workflows as the engine runs them, in one wizard window
    /// through the engine's broker, over the module's services.
    /// </summary>
    public sealed class BtrWalkTests : IDisposable
    {
        private const string Id = "TECH-001-121326-BTRM";
        private readonly BtrFixture _fixture = new BtrFixture();
        private readonly StateFolder _states = new StateFolder();
        private static readonly TechnicianRecord Technician = new TechnicianRecord("TECH", "Tech Nician");

        /// <summary> The host's technician profile, left at its defaults. </summary>
        private sealed class Defaults : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        public BtrWalkTests()
        {
            var container = _fixture.Container;
            if (!container.Kernel.HasComponent(typeof(ITranslationFactory)))
                container.Install(new PRIRONOR.Translations.Windsor.TranslationsInstaller());
            container.Register(
                Component.For<IDialogContextFactory>().ImplementedBy<DialogContextFactory>(),
                Component.For<IDialogContextResolver>().AsFactory(),
                Component.For(typeof(IDialogContext<>)).ImplementedBy(typeof(DialogContext<>)).LifestyleTransient(),
                Component.For<PRIRONOR.Certificates.Common.Processes.ITechnicianInfo>().Instance(new Castle.DynamicProxy.ProxyGenerator()
                    .CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.Processes.ITechnicianInfo>(new Defaults())));
        }

        public void Dispose() => _fixture.Dispose();

        private T Resolve<T>() => _fixture.Container.Resolve<T>();
        private IMediator Mediator => Resolve<IMediator>();

        /// <summary> The module's workflows are internal to it (its installer registers them by name). </summary>
        private static WorkflowBase<TState> Module<TState>(string type, params object[] arguments) where TState : CertificateWorkflowState =>
            (WorkflowBase<TState>)Activator.CreateInstance(typeof(BtrWorkflowState).Assembly.GetType(type), arguments);

        private WorkflowBase<BtrWorkflowState> Certificate(WizardWindow window, Navigation navigation) => Module<BtrWorkflowState>("NorreRo.BTR.Workflow.BtrWorkflow",
            new Navigation.Scope(), null, Resolve<IWorkflowStateHook>(), window.Broker, window, Resolve<ITranslationFactory>(), Mediator, navigation.Automation,
            Resolve<IDialogContextFactory>(), Technician, Resolve<MiracalVersion>(), navigation.Hub,
            new FileWorkflowStateStorageResolver<BtrWorkflowState>(_states), Resolve<PRIRONOR.Certificates.DDD.Core.IAnyEventSubscriptionManager>(),
            new ScreenMonitorService<TestId>(Mediator), Resolve<ITranslationLocationResolver>());

        private WorkflowBase<DeviceTestWorkflowState> BasicTest(WizardWindow window, Navigation navigation) => Module<DeviceTestWorkflowState>(
                "NorreRo.BTR.Workflow.Tests.BasicTestWorkflow", new Navigation.Scope(), null, Resolve<IWorkflowStateHook>(), Resolve<PRIRONOR.Certificates.BTR.Domain.Services.IDeviceIdProvider>(), window.Broker, navigation.Automation,
                navigation.Hub, window, Resolve<IDialogContextFactory>(), Resolve<PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier>(),
                Resolve<ITranslationFactory>(), new ScreenMonitorService<TestId>(Mediator), Technician, Resolve<MiracalVersion>());

        /// <summary>
        /// A new certificate for two balances: its summary offers back, cancel and the final screen through its
        /// footer; each balance's basic test runs as a nested sub-workflow in the same window and, finished, gives the
        /// summary back with the window still open; finished from the final screen, the stored certificate is
        /// completed.
        /// </summary>
        [Fact]
        public async Task A_new_certificate_runs_the_tests_of_its_devices_in_the_summary_and_is_finished_completed()
        {
            var first = DeviceId.Create(4711).Value;
            Assert.True((await Mediator.Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "BTRM", ServiceOrder = "SO-1", ServiceProvider = "SP",
                    ArmDevice = new ArmDevice
                    {
                        Id = first.Value, CustomerId = 7, ModelType = "Balance", ModelName = "XS205", SerialNumber = "SN-1",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 7, Name = "Customer" },
                        DeviceConfigurationWeighingData = new PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing
                        {
                            Ranges = 1, Capacity1 = 200m, D1 = 0.01m, E1 = 0.1m, UnitOfMeasure = "kg", InstrumentType = "SR"
                        }
                    }
                }
            })).IsSuccess);
            _fixture.AddDeviceUnderTest(4712);
            var second = DeviceId.Create(4712).Value;
            var state = new BtrWorkflowState(Id, first);
            Resolve<IWorkflowStateHook>().SetState(state);
            var window = new WizardWindow();
            var navigation = new Navigation();
            var run = Certificate(window, navigation).Run(state, CancellationToken.None);
            await navigation.Next();

            Assert.Equal(("PROGRESS-SUMMARY", "SUMMARY-NAVIGATION"), (window.Current, window.FooterName));
            Assert.Equal(WorkflowCommands.Prev | WorkflowCommands.Cancel | WorkflowCommands.Next, window.Commands);

            foreach (var device in new[] { first, second })
            {
                var testNavigation = new Navigation();
                var testRun = BasicTest(window, testNavigation).Run(new DeviceTestWorkflowState(Id, device), CancellationToken.None);
                await testNavigation.Next();
                Assert.Equal("BASIC-TEST-REPORT", window.Current);
                await testNavigation.Hub.FinishWorkflow();
                Assert.Equal(WorkflowResult.Finished, await testRun);
                Assert.Equal("PROGRESS-SUMMARY", window.Current);
                Assert.True(window.Open);
                Assert.False(run.IsCompleted);
            }

            await navigation.Next();
            Assert.Equal("FINAL-SCREEN", window.Current);
            await navigation.Hub.FinishWorkflow();

            Assert.Equal(WorkflowResult.Finished, await run);
            Assert.False(window.Open);
            var stored = await Resolve<IStorageRegistry>().GetRegisteredResolvers<BtrCertificateStorage>().Single().Get(CancellationToken.None);
            Assert.NotNull(stored.Completed);
        }
    }
}
