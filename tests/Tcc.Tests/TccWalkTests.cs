using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow;
using NorreRo.TCC.Master.Factories;
using NorreRo.TCC.Workflow;
using NorreRo.TCC.Workflow.Tests;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;
using PRIRONOR.Translations;
using Xunit;

namespace Tcc.Tests
{
    /// <summary>
    /// TCC's certificate workflow and its device tests' sub-workflows as the engine runs them, in one wizard window
    /// through the engine's broker, over the module's services (the device registry its stand-in).
    /// </summary>
    public sealed class TccWalkTests : IDisposable
    {
        private const string Id = "TECH-001-121326-TCC";
        private readonly TccFixture _fixture = new TccFixture();

        internal sealed class NoMasterContent : IMasterContentModelFactory
        {
            public NorreRo.TCC.Master.ViewModels.TccHeaderContentModel CreateHeader() => null;
            public NorreRo.TCC.Master.ViewModels.DeviceTests.DeviceHeaderContentModel CreateDeviceHeader() => null;
            public NorreRo.TCC.Master.ViewModels.TccFooterContentModel CreateFooter() => null;
        }

        public TccWalkTests()
        {
            var container = _fixture.Container;
            if (!container.Kernel.HasComponent(typeof(ITranslationFactory)))
                container.Install(new PRIRONOR.Translations.Windsor.TranslationsInstaller());
            if (!container.Kernel.HasComponent(typeof(IDialogContextFactory)))
                container.Register(
                    Component.For<IDialogContextFactory>().ImplementedBy<DialogContextFactory>(),
                    Component.For<IDialogContextResolver>().AsFactory(),
                    Component.For(typeof(IDialogContext<>)).ImplementedBy(typeof(DialogContext<>)).LifestyleTransient());
        }

        public void Dispose() => _fixture.Dispose();

        private T Resolve<T>() => _fixture.Container.Resolve<T>();
        private IMediator Mediator => Resolve<IMediator>();

        private TccSystemWorkflow Certificate(WizardWindow window, Navigation navigation) => new TccSystemWorkflow(new Navigation.Scope(),
            Resolve<IRequestCourier>(), null, window.Broker, window, navigation.Automation, Resolve<IDialogContextFactory>(), navigation.Hub,
            new ScreenMonitorService<DeviceTestIdDto>(Mediator), Resolve<ITranslationFactory>(), new NoMasterContent(), Resolve<IAnyEventSubscriptionManager>());

        private DeviceTestWorkflow DeviceTest(WizardWindow window, Navigation navigation) => new DeviceTestWorkflow(new Navigation.Scope(), null,
            window.Broker, window, navigation.Automation, Resolve<IDialogContextFactory>(), navigation.Hub, new ScreenMonitorService<DeviceTestIdDto>(Mediator),
            Resolve<ITranslationFactory>(), new NoMasterContent(), Resolve<IAnyEventDispatcher>());

        /// <summary>
        /// A new certificate walked to its progress screen, which offers cancel and suspend: two device tests run as
        /// nested sub-workflows in the same window and, finished, give the progress screen back with the window still
        /// open; suspended there and resumed, the replay stops on the same screen; finished from the final screen,
        /// its file says completed.
        /// </summary>
        [Fact]
        public async Task A_new_certificate_runs_its_tests_is_suspended_at_its_progress_resumed_there_and_finished_completed()
        {
            Assert.True((await Mediator.Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "TCC", ServiceOrder = "SO", ServiceProvider = "SP",
                    ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device
                    {
                        Id = 42, CustomerId = 7, ModelName = "EVA V1", SerialNumber = "SN-1", SystemName = "Lab",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 7, LocationNumber = "L1", Name = "Customer", Address1 = "Street 1" }
                    }
                }
            })).IsSuccess);
            var state = new TccWorkflowState(Id) { DeviceId = DeviceId.Create(42).Value };
            var window = new WizardWindow();
            var navigation = new Navigation();
            var run = Certificate(window, navigation).Run(state, CancellationToken.None);
            await navigation.Next(4);

            Assert.Equal("PROGRESS-SCREEN", window.Current);
            Assert.Equal(WorkflowCommands.Cancel | WorkflowCommands.Suspend | WorkflowCommands.Next, window.Commands);

            foreach (var type in new[] { ComponentType.BuretteDrive, ComponentType.DSens })
            {
                var testNavigation = new Navigation();
                var test = new DeviceTestDto(ComponentId.Create(Guid.NewGuid()).Value, TestState.NotStarted, TestStage.AsFound, type, default, default);
                var testRun = DeviceTest(window, testNavigation).Run(new DeviceTestWorkflowState(test, Id), CancellationToken.None);
                Assert.NotEqual("PROGRESS-SCREEN", window.Current);
                await testNavigation.Hub.FinishWorkflow();
                Assert.Equal(WorkflowResult.Finished, await testRun);
                Assert.Equal("PROGRESS-SCREEN", window.Current);
                Assert.True(window.Open);
                Assert.False(run.IsCompleted);
            }

            await navigation.Hub.SuspendWorkflow();
            Assert.Equal(WorkflowResult.Suspended, await run);
            Assert.False(window.Open);

            window = new WizardWindow();
            navigation = new Navigation();
            run = Certificate(window, navigation).Resume(state, CancellationToken.None);
            Assert.Equal("PROGRESS-SCREEN", window.Current);
            await navigation.Next();
            await navigation.Hub.FinishWorkflow();

            Assert.Equal(WorkflowResult.Finished, await run);
            Assert.False(window.Open);
            var file = await Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.TCC.Persistence.Models.Certificate.CertificateDataModel>().Single().GetLocation(CancellationToken.None);
            Assert.Matches("\"Completed\":\\s*true", await File.ReadAllTextAsync(file));
        }
    }
}
