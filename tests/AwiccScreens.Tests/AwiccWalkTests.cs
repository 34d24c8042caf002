using MediatR;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EngineWalk;
using NorreRo.AWICC.Screens.Progress.Services;
using NorreRo.AWICC.Workflow;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// AWICC's certificate as a new user runs it: from the module's certificate service (the workflow factory)
    /// through the main workflow and the progress screen's test sub-workflows (through the module's sub-workflow
    /// service), all in one wizard window through the engine's broker.
    /// </summary>
    public sealed partial class AwiccWalkTests : IDisposable
    {
        /// <summary> The engine's runtime: each workflow it starts shows in the current window, with its own navigation. </summary>
        private sealed class Runtime : IWorkflowRuntime
        {
            private AwiccHost _host;
            public Runtime(AwiccHost host) => _host = host;
            /// <summary> The program's process: a resume runs in a new one. </summary>
            public AwiccHost Host { set => _host = value; }
            public WizardWindow Window { get; set; } = new WizardWindow();
            public Navigation Last { get; private set; }
            public WorkflowStateHook Hook { get; } = new WorkflowStateHook();
            public Task<WorkflowResult> Certificate { get; private set; }

            public Task<WorkflowResult> RunWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
                => Start(state, name, false);

            public Task<WorkflowResult> ResumeWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
                => Start(state, name, true);

            public Task<WorkflowResult> RunDialog<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
                => throw new NotSupportedException();

            private Task<WorkflowResult> Start(CertificateWorkflowState state, string name, bool resume)
            {
                var navigation = Last = new Navigation();
                var technician = new TechnicianRecord("T-1", "Tech");
                var monitor = new ScreenMonitorService<CertificateTestIdDto>(Resolve<IMediator>());
                if (name == "DYNAMIC-TESTS")
                    return new DynamicTestWorkflow(new Navigation.Scope(), Window.Broker, Window, navigation.Automation, Resolve<IDialogContextFactory>(), navigation.Hub,
                        Resolve<ITranslationFactory>(), monitor, Resolve<IMediator>(), _host.Version, technician).Run((ProgressScreenSubWorkflowState)state, CancellationToken.None);
                Assert.Equal("AWICC", name);
                Hook.SetState(state);
                var workflow = new AwiccWorkflow(new Navigation.Scope(), Window.Broker, Window, Resolve<ITranslationFactory>(), Resolve<IRequestCourier>(),
                    navigation.Automation, Resolve<IDialogContextFactory>(), technician, _host.Version, navigation.Hub,
                    new FileWorkflowStateStorageResolver<AwiccWorkflowState>(Resolve<IWorkflowStateStoragePathProvider>()),
                    Resolve<IAnyEventSubscriptionManager>(), Resolve<ITranslationLocationResolver>(), monitor);
                return Certificate = resume ? workflow.Resume((AwiccWorkflowState)state, CancellationToken.None) : workflow.Run((AwiccWorkflowState)state, CancellationToken.None);
            }

            private T Resolve<T>() => _host.Container.Resolve<T>();
        }

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;
        private readonly Runtime _runtime;

        public AwiccWalkTests() => _runtime = new Runtime(_host = _first);

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        private AwiccWorkflowFactory Factory() => new AwiccWorkflowFactory(_runtime, _host.Container.Resolve<ICertificateIdFactory>(),
            _host.Container.Resolve<IMediator>(), _host.Container.Resolve<IAwiccProjectSettings>());

        private static PRIRONOR.Certificates.Common.ArmService.Device Checkweigher => new PRIRONOR.Certificates.Common.ArmService.Device { Id = 42, CustomerId = 7 };

        /// <summary> The certificate's entry in the device registry's service document queue. </summary>
        private PRIRONOR.Certificates.Common.ArmService.ServiceDocumentQueue Queued() => Assert.Single(_host.Container.Resolve<PRIRONOR.Certificates.Common.ArmService.IArmService>()
            .GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));

        private async Task<string> Stage() => (await _host.Mediator.Send(new GetCertificateStageQuery())).Value;

        /// <summary> What the dynamic test load definition screen sends for one article on the conveyor. </summary>
        private async Task AddArticle(string name)
        {
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = name, TestLoadId = name, NominalNetWeight = 100m, NominalTareWeight = 25m, NominalGrossweight = 125m, Speed = 30m, TargetThroughput = 60m,
                    Length = 100m, Width = 50m, Height = 40m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            }));
        }

        /// <summary>
        /// A new certificate with two articles: the walk reaches the As Found progress screen, which may be suspended
        /// but not cancelled; each article's dynamic tests run as a nested sub-workflow in the same window and,
        /// finished, give the progress screen back with the window open; on the As Left conditions screen the
        /// certificate (its temperature range stored, its contact without e-mail) is suspended (the registry's queue
        /// says so), resumed there in a new container from the file the queue names, and
        /// finished from the final screen, its audit file completed.
        /// </summary>
        [Fact]
        public async Task A_new_certificate_runs_two_tests_from_its_progress_is_suspended_resumed_on_the_same_screen_and_finished()
        {
            var window = _runtime.Window;
            var run = Factory().CreateAndRunCertificate(new CreateCertificateRequest { ArmDevice = Checkweigher, CertificateCode = "AWICC", ServiceProvider = "SP-1" }, CancellationToken.None);
            var navigation = _runtime.Last;
            var state = _runtime.Hook.GetState<AwiccWorkflowState>();
            Assert.Equal(("CUSTOMER", WorkflowCommands.Cancel | WorkflowCommands.Next), (window.Current, window.Commands));
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            // The device screen stores the temperature range; the customer's contact keeps no e-mail.
            AwiccHost.Ok(await _host.Mediator.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 0.5m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            await AddArticle("A-1");
            await AddArticle("A-2");

            await navigation.Next(9);
            Assert.Equal(("PROGRESS", "AsFound"), (window.Current, await Stage()));
            Assert.Equal(WorkflowCommands.Suspend | WorkflowCommands.Next, window.Commands);

            // The progress screen opens each article's dynamic tests; the last test screen's finish ends them.
            var tests = new SubWorkflowService(_runtime, _runtime.Hook);
            var articles = (await _host.Container.Resolve<IRequestCourier>().Send(new GetProgressDataQuery("AsFound"))).Value.ArticleItems;
            Assert.Equal(2, articles.Count);
            foreach (var article in articles)
            {
                var test = tests.ShowDynamicTests(new ProgressSubWorkflowParameter("AsFound", article.ArticleId, 1, 1));
                Assert.StartsWith("DYNAMIC-", window.Current);
                Assert.True(_runtime.Last.Hub.CanFinish());
                await _runtime.Last.Hub.FinishWorkflow();
                Assert.Equal(WorkflowResult.Finished, await (Task<WorkflowResult>)test);
                Assert.Equal("PROGRESS", window.Current);
                Assert.True(window.Open);
                Assert.False(run.IsCompleted);
            }

            await navigation.Next();
            Assert.Equal(("CONDITIONS-SCREEN", "TESTS-CONDITIONS-NAVIGATION", "AsLeft"), (window.Current, window.FooterName, await Stage()));
            Assert.True(navigation.Hub.CanSuspend());
            await navigation.Hub.SuspendWorkflow();
            Assert.Equal(WorkflowResult.Suspended, await _runtime.Certificate);
            await run;
            Assert.False(window.Open);
            var queued = Queued();
            Assert.Equal((state.CertificateId, "Suspended"), (queued.DocumentId, queued.Status));

            // Resumed from the registry's queue in a new process: the certificate is read back from its file and the saved path replayed up to the stage's conditions.
            _host = new AwiccHost(_first.Root);
            _runtime.Host = _host;
            window = _runtime.Window = new WizardWindow();
            run = Factory().ResumeAndRunCertificate(new ResumeCertificateRequest
            {
                ArmDevice = Checkweigher, CertificateId = state.CertificateId, CertificateCode = "AWICC", CertificatePath = queued.FilePath
            }, CancellationToken.None);
            navigation = _runtime.Last;
            Assert.Equal(("CONDITIONS-SCREEN", "TESTS-CONDITIONS-NAVIGATION", "AsLeft"), (window.Current, window.FooterName, await Stage()));
            Assert.Equal(2, (await _host.Container.Resolve<IRequestCourier>().Send(new GetProgressDataQuery("AsLeft"))).Value.ArticleItems.Count);

            for (var moves = 0; window.Current != "FINAL-SCREEN" && moves < 10; moves++)
                await navigation.Next();
            Assert.Equal(("FINAL-SCREEN", "Final"), (window.Current, await Stage()));
            Assert.True(navigation.Hub.CanFinish());
            await navigation.Hub.FinishWorkflow();
            Assert.Equal(WorkflowResult.Finished, await _runtime.Certificate);
            await run;

            Assert.False(window.Open);
            Assert.Contains("\"Completed\":\"", File.ReadAllText(Path.Combine(_host.CertificatesFolder, state.CertificateId + "_Audit.json")));
            Assert.Equal((state.CertificateId, "Completed"), (Queued().DocumentId, Queued().Status));
        }
    }
}
