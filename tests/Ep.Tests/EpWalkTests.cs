using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.Master.ViewModel;
using NorreRo.EP.Workflow;
using NorreRo.EP.Workflow.Tests.Repeatability;
using NorreRo.EP.Workflow.Tests.Accuracy;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DDD.Core.Windsor;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using Xunit;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace Ep.Tests
{
    /// <summary>
    /// EP's certificate workflow and its repeatability tests' sub-workflows as the engine runs them, in one wizard
    /// window through the engine's broker, over the module's mediator with its validation step joined (as
    /// EpModuleInstaller joins it).
    /// </summary>
    public sealed class EpWalkTests : IDisposable
    {
        internal const string Id = "TECH-001-121326-EP";
        internal readonly EpFixture _fixture = new EpFixture();
        private readonly StateFolder _states = new StateFolder();

        private sealed class Elements : IScreenElementFactory
        {
            private readonly IMediator _mediator;
            public Elements(IMediator mediator) => _mediator = mediator;
            public TElementType CreateElement<TElementType>(string name) where TElementType : PRIRONOR.WPF.MVVM.IValidable =>
                (TElementType)(object)new DeviceInfoViewModel(_mediator, Castle.Core.Logging.NullLogger.Instance);
            public void ReleaseElement(IScreenElement model) { }
            public void ReleaseElement(PRIRONOR.WPF.MVVM.IValidable model) { }
        }

        /// <summary> The host's technician profile: the pharma settings, the rest left at their defaults. </summary>
        private sealed class Profile : Castle.DynamicProxy.IInterceptor
        {
            private sealed class Pharma : PRIRONOR.Certificates.Common.Models.IPharmaProjectSettings
            {
                public string FormNumber { get; set; } = "EP-F1";
                public bool EditableSmallestNetWeight { get; set; }
            }

            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.Name == "get_" + nameof(ITechnicianInfo.PharmaSettings) ? new Pharma()
                : invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        public EpWalkTests()
        {
            var container = _fixture.Container;
            if (!container.Kernel.HasComponent(typeof(ITranslationFactory)))
                container.Install(new PRIRONOR.Translations.Windsor.TranslationsInstaller());
            // What the engine gives the module: the workflow's state (one workflow at a time here) and its dialogs.
            container.Register(
                Component.For<IWorkflowStateHook>().ImplementedBy<WorkflowStateHook>(),
                Component.For<IWorkflowStateHookResolver>().AsFactory(),
                Component.For<IDialogContextFactory>().ImplementedBy<DialogContextFactory>(),
                Component.For<IDialogContextResolver>().AsFactory(),
                Component.For(typeof(IDialogContext<>)).ImplementedBy(typeof(DialogContext<>)).LifestyleTransient(),
                // what the host registers: the program's version
                Component.For<MiracalVersion>().Instance(Version));
            container.InstallValidationBehavior();
            // The module's weight set store, as EpModuleInstaller registers it.
            container.Register(Component.For<IWeightSetStoreService>().ImplementedBy<NorreRo.EP.Services.WeightSetStoreService>());
            container.Register(Component.For<ITechnicianInfo>().Instance(new Castle.DynamicProxy.ProxyGenerator()
                .CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new Profile())).IsDefault().Named("profile"));
            // The device registry's stand-in, which keeps the certificate's service document queue.
            container.Register(Component.For<PRIRONOR.Certificates.Common.ArmService.IArmService>().Instance(
                new PRIRONOR.TD.Contracts.Clients.StandIns.ArmServiceStandIn(Resolve<PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder>())).IsDefault().Named("registry"));
        }

        public void Dispose() => _fixture.Dispose();

        private T Resolve<T>() => _fixture.Container.Resolve<T>();
        private IMediator Mediator => Resolve<IMediator>();
        private static readonly TechnicianRecord Technician = new TechnicianRecord("TECH", "Tech Nician");
        private static readonly MiracalVersion Version = new MiracalVersion(System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(EpWalkTests).Assembly.Location));

        internal EpWorkflow Certificate(WizardWindow window, Navigation navigation) => new EpWorkflow(new Navigation.Scope(), null, window.Broker, window,
            Resolve<ITranslationFactory>(), Mediator, navigation.Automation, Resolve<IDialogContextFactory>(), Technician, Version,
            Castle.Core.Logging.NullLogger.Instance, navigation.Hub, new FileWorkflowStateStorageResolver<EpWorkflowState>(_states),
            Resolve<PRIRONOR.Certificates.DDD.Core.IAnyEventSubscriptionManager>(), Resolve<ITranslationLocationResolver>(),
            new ScreenMonitorService<TestId>(Mediator), new Elements(Mediator));

        internal RepeatabilityTestWorkflow Repeatability(WizardWindow window, Navigation navigation) => new RepeatabilityTestWorkflow(new Navigation.Scope(), null,
            window.Broker, navigation.Automation, navigation.Hub, window, Resolve<IDialogContextFactory>(), Resolve<ITranslationFactory>(), Technician, Version,
            Mediator, new ScreenMonitorService<TestId>(Mediator), new Elements(Mediator));

        internal LinearityTestWorkflow Linearity(WizardWindow window, Navigation navigation) => new LinearityTestWorkflow(new Navigation.Scope(), null,
            window.Broker, navigation.Automation, navigation.Hub, window, Resolve<IDialogContextFactory>(), Mediator, Resolve<ITranslationFactory>(), Technician,
            Version, new ScreenMonitorService<TestId>(Mediator), new Elements(Mediator));

        internal static RepeatabilityTestSetupDto Test(TestId id, string title) => new RepeatabilityTestSetupDto
        {
            Id = id.Id, Source = TestSource.Spec, Title = title,
            Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
        };

        internal async Task NewCertificate(params RepeatabilityTestSetupDto[] tests)
        {
            var created = await Mediator.Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-1", ArmDevice = CertificateJobTests.Balance()
                }
            });
            Assert.True(created.IsSuccess);
            await Mediator.Send(new SetTestMethodsCommand { Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true, RepeatabilityTests = tests });
        }

        private async Task<EpCertificate> StoredFile()
        {
            var storage = Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single();
            return await (await Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>(Id, "EP",
                await storage.GetLocation(CancellationToken.None), CancellationToken.None)).Get(CancellationToken.None);
        }

        /// <summary> What the repeatability screen sends: the test set up, its readings, the test finished. </summary>
        internal async Task TakeReadings(TestId test)
        {
            await Mediator.Send(new SetupRepeatabilityTestCommand { TestId = test });
            var readings = (await Mediator.Send(new PRIRONOR.Certificates.Shared.Application.Repeatability.Queries.GetRepeatabilityTestIndicationsQuery { TestId = test })).Value.Readings;
            var i = 0;
            foreach (var reading in readings)
                Assert.True((await Mediator.Send(new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>
                {
                    Reading = new AuditableRepeatabilityTestReadingCandidate { ReadingId = reading.Value.ReadingId, Value = RangedNumeric.Create(2000m + (i++ % 2) * 0.1m, null, null, null) }
                })).IsSuccess);
            await Mediator.Send(new FinishRepeatabilityTestCommand { Test = new FinishRepeatabilityTestCandidate { TestId = test } });
        }

        /// <summary> What the linearity screen sends: each point read 0.1 g over its load, the test finished. </summary>
        internal async Task TakeLinearityReadings(TestId test)
        {
            foreach (var reading in await Mediator.Send(new GetLinearityIndicationsQuery { Id = test }))
            {
                var load = (await Mediator.Send(new NorreRo.Common.Application.TestLoad.Queries.GetLinearityTestLoadQuery(reading.ReadingId.PointId))).Value.TestLoad.TestLoad;
                Assert.True((await Mediator.Send(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                {
                    Reading = new AuditableLinearityTestPointReadingCandidate { ReadingId = reading.ReadingId, Value = RangedNumeric.Create(load.OriginalValue + 0.1m, null, null, null) }
                })).IsSuccess);
            }
            await Mediator.Send(new FinishLinearityTestCommand { Test = new FinishLinearityTestCandidate { TestId = test } });
        }

        /// <summary>
        /// A new certificate with a repeatability and a linearity test: the workflow walks to the as-found summary,
        /// which offers suspend; each test runs as a nested sub-workflow in the same window and, finished, gives the
        /// summary back with the window still open; with both tests run the certificate is suspended and resumed on its
        /// summary (loaded back from its file), and finished from the final screen, and its file says completed
        /// with the final screen's remarks and next date.
        /// </summary>
        [Fact]
        public async Task A_new_certificate_runs_its_tests_in_the_summary_is_suspended_resumed_there_and_finished()
        {
            var first = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await NewCertificate(Test(first, "R1"));
            var state = new EpWorkflowState(Id, DeviceId.Create(42).Value);
            Resolve<IWorkflowStateHook>().SetState(state);
            var window = new WizardWindow();
            var navigation = new Navigation();

            var run = Certificate(window, navigation).Run(state, CancellationToken.None);
            await navigation.Next(5);

            Assert.Equal(("PROGRESS-SUMMARY", "SUMMARY_AF"), (window.Current, window.FooterName));
            Assert.Equal(WorkflowCommands.Cancel | WorkflowCommands.Suspend | WorkflowCommands.Next, window.Commands);

            // The summary opens each test in its own sub-workflow; its screen's finish button ends it.
            async Task RunTest(WorkflowBase<TestWorkflowState<TestId>> test, TestId id, string screen, Func<Task> readings, Navigation testNavigation)
            {
                var testRun = test.Run(new TestWorkflowState<TestId>(Id, id), CancellationToken.None);
                Assert.Equal(screen, window.Current);
                await readings();
                await testNavigation.Hub.FinishWorkflow();
                Assert.Equal(WorkflowResult.Finished, await testRun);
                Assert.Equal("PROGRESS-SUMMARY", window.Current);
                Assert.True(window.Open);
                Assert.False(run.IsCompleted);
            }
            var testNavigation = new Navigation();
            await RunTest(Repeatability(window, testNavigation), first, "REPEATABILITY", () => TakeReadings(first), testNavigation);

            await Mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
            var linearity = (await Mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            testNavigation = new Navigation();
            await RunTest(Linearity(window, testNavigation), linearity, "LINEARITY", () => TakeLinearityReadings(linearity), testNavigation);

            // As found done, the certificate is suspended.
            await navigation.Hub.SuspendWorkflow();
            Assert.Equal(WorkflowResult.Suspended, await run);
            Assert.False(window.Open);

            // Resumed: the certificate is loaded back from its file, the saved path replayed up to the summary.
            await Resolve<ICertificateRestoreService<EpCertificateModel>>().Restore(CancellationToken.None);
            window = new WizardWindow();
            navigation = new Navigation();
            run = Certificate(window, navigation).Resume(state, CancellationToken.None);
            Assert.Equal("PROGRESS-SUMMARY", window.Current);

            // The summary's final screen button: the as-left round is skipped.
            await Mediator.Send(new SkipAsLeftTestsCommand());
            await navigation.Next();
            Assert.Equal("FINALSCREEN", window.Current);
            var nextDate = new DateTime(2027, 6, 30);
            await Mediator.Send(new PRIRONOR.Certificates.EP.Application.Certificate.Commands.SetCalibrationInfoCommand { Remarks = "Cleaned the draft shield", NextCalibrationDate = nextDate });
            await navigation.Hub.FinishWorkflow();

            Assert.Equal(WorkflowResult.Finished, await run);
            Assert.False(window.Open);
            var stored = await StoredFile();
            Assert.NotNull(stored.Completed);
            Assert.Equal(("Cleaned the draft shield", nextDate), (stored.CalibNotes.Remarks, stored.CalibNotes.NextCalibDate));
            Assert.Equal(10, stored.Tests.AsFound.Repeatability.First().Point.Readings.Count(r => r.Indication?.Value != null));
            Assert.Equal(4, stored.Tests.AsFound.Linearity.Points.Count(p => p.Reading?.Indication?.Value != null));
        }

        /// <summary>
        /// The module's validation step refuses a repeatability load over the balance's capacity (9 kg on 6 kg) and
        /// a certificate id that is empty.
        /// </summary>
        [Fact]
        public async Task A_load_over_the_capacity_and_an_empty_certificate_id_are_refused()
        {
            var test = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await NewCertificate(Test(test, "R1"));

            var load = await Assert.ThrowsAsync<PRIRONOR.Certificates.DDD.Core.Application.Exceptions.CommandValidationException>(() => Mediator.Send(
                new SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate>
                {
                    TestLoad = new AuditableRepeatabilityTestLoadCandidate { TestId = test, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(9000m, null, null, null), UsedWeights = Array.Empty<WeightId>() } }
                }));
            Assert.Contains(load.Errors, e => e.ErrorCode == "TestLoadExceedsMaxCapacity");

            var id = await Resolve<ICertificateIdValidator>().Validate("", CancellationToken.None);
            Assert.True(id.IsFailure);
        }
    }
}
