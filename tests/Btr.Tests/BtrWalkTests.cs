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
using PRIRONOR.Certificates.Common.ArmService;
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

        /// <summary>
        /// A new user's certificate for a new 200 kg balance: a weight set of several pieces, two points whose loads
        /// are made of weights (50 kg of 20 + 20 + 10, 150 kg of 100 + 50), readings below and above the loads, no
        /// location, remarks or next test date; finished, the certificate a new container reads back from the same
        /// data folder is completed with the readings and their percent errors.
        /// </summary>
        [Fact]
        public async Task A_new_device_tested_with_loads_of_weights_is_read_back_completed_by_a_new_container()
        {
            var device = DeviceId.Create(5001).Value;
            Assert.True((await Mediator.Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "BTRM", ServiceProvider = "SP",
                    ArmDevice = new ArmDevice
                    {
                        Id = device.Value, CustomerId = 8, ModelType = "Balance", ModelName = "ICS", SerialNumber = "N-1",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 8, Name = "New customer" },
                        DeviceConfigurationWeighingData = new PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing
                        {
                            Ranges = 1, Capacity1 = 200m, D1 = 0.01m, E1 = 0.1m, UnitOfMeasure = "kg", InstrumentType = "SR"
                        }
                    }
                }
            })).IsSuccess);
            var state = new BtrWorkflowState(Id, device);
            Resolve<IWorkflowStateHook>().SetState(state);
            var window = new WizardWindow();
            var navigation = new Navigation();
            var run = Certificate(window, navigation).Run(state, CancellationToken.None);
            await navigation.Next();
            Assert.False(Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.ProgressSummary.Queries.GetDevicesWithTestsOverviewQuery())).AllTestsFinished);

            var testNavigation = new Navigation();
            var testRun = BasicTest(window, testNavigation).Run(new DeviceTestWorkflowState(Id, device), CancellationToken.None);
            WeightId Piece(decimal kg, int no) => WeightId.Create("WS-9", kg * 1000m, no).Value;
            var pieces = new[] { Piece(100m, 1), Piece(50m, 1), Piece(20m, 1), Piece(20m, 2), Piece(10m, 1) };
            var set = new PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto.WeightSetDto
            {
                WeightSetNumber = "WS-9", Class = PRIRONOR.Certificates.Shared.Enums.WeightSetClass.M1, Type = PRIRONOR.Certificates.Common.Models.WeightSetType.OIML,
                WeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem.Metric,
                Items = pieces.Select(p => new PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto.WeightSetItemDto
                {
                    WeightId = p, NominalInGrams = p.Nominal, NominalInUoM = p.Nominal / 1000m, NominalUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Kilogram
                }).ToArray()
            };
            var cmv = Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.WeightSets.Queries.GetDeviceCmvConfigurationQuery { DeviceId = device, WeightSets = new[] { set } }));
            Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.WeightSets.Commands.SetDeviceSelectedWeightSetsCommand
            {
                WeightSets = new PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates.DeviceWeightSetsCandidate { DeviceId = device, UseCmv = cmv.UseCmv.Value, WeightSets = new[] { set } }
            }));
            await testNavigation.Next();
            Assert.Equal("BASIC-TEST-REPORT", window.Current);

            Ok(await Mediator.Send(new SetDeviceTestConditionsCommand(new BasicTestConditionsCandidate { UsePercentError = true })));
            Ok(await Mediator.Send(new SetNumberOfPointsCommand(device, 2)));
            var points = Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.GetBasicTestPointListQuery(device))).Select(p => p.Value).OrderBy(p => p.PointId.PointNo).ToArray();
            Assert.Equal(2, points.Length);
            async Task Load(int point, decimal kg, params WeightId[] weights) => Ok(await Mediator.Send(new SetBasicTestPointTestLoadCommand
            {
                TestLoad = new BasicTestPointLoadCandidate { DeviceId = device, PointNo = point, TestLoad = new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto { TestLoad = RangedNumeric.Create(kg, null, null, null), UsedWeights = weights } }
            }));
            await Load(1, 50m, pieces[2], pieces[3], pieces[4]);
            await Load(2, 150m, pieces[0], pieces[1]);
            async Task Read(int point, PRIRONOR.Certificates.Shared.Enums.CertificateStage stage, decimal value) => Ok(await Mediator.Send(new SetBasicTestReadingCommand
            {
                Reading = new BasicTestPointIndicationCandidate
                {
                    DeviceId = device, Value = RangedNumeric.Create(value, null, null, null),
                    ReadingId = TestReadingId.Create(TestPointId.Create(TestId.Create(points[0].PointId.TestId.Id, stage).Value, point).Value, 1).Value
                }
            }));
            await Read(1, PRIRONOR.Certificates.Shared.Enums.CertificateStage.AsFound, 49.98m);
            await Read(2, PRIRONOR.Certificates.Shared.Enums.CertificateStage.AsFound, 150.03m);
            await Read(1, PRIRONOR.Certificates.Shared.Enums.CertificateStage.AsLeft, 50.01m);
            await Read(2, PRIRONOR.Certificates.Shared.Enums.CertificateStage.AsLeft, 149.99m);
            // the report screen's accept: an empty location and no remarks, then the test is finished
            Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.Devices.Commands.SetRegisteredDeviceLocatonCommand { DeviceId = device, Location = new PRIRONOR.Certificates.Shared.Domain.Device.Candidates.DeviceLocationCandidate() }));
            Ok(await Mediator.Send(new SetRemarksCommand(new BasicTestRemarksCandidate { DeviceId = device })));
            Ok(await Mediator.Send(new FinishBasicTestCommand { Finish = new BasicTestFinishCandidate { DeviceId = device } }));
            await testNavigation.Hub.FinishWorkflow();
            Assert.Equal(WorkflowResult.Finished, await testRun);
            Assert.True(Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.ProgressSummary.Queries.GetDevicesWithTestsOverviewQuery())).AllTestsFinished);

            await navigation.Next();
            Assert.Equal("FINAL-SCREEN", window.Current);
            var info = Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.Certificate.Queries.GetCalibrationInfoQuery()));
            Ok(await Mediator.Send(new PRIRONOR.Certificates.BTR.Application.Certificate.Commands.SetCalibrationInfoCommand
            {
                CalibrationInfo = new PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates.CalibrationInfoCandidate { CurrentTestDate = info.CurrentTestDate.Value }
            }));
            await navigation.Hub.FinishWorkflow();
            Assert.Equal(WorkflowResult.Finished, await run);

            var location = await Resolve<IStorageRegistry>().GetRegisteredResolvers<BtrCertificateStorage>().Single().GetLocation(CancellationToken.None);
            using var next = new BtrFixture(_fixture.DataFolder);
            var stored = await (await next.Container.Resolve<IModelStorageResolverFactory>()
                .CreateResolver<BtrCertificateStorage>(Id, "BTRM", location, CancellationToken.None)).Get(CancellationToken.None);
            Assert.NotNull(stored.Completed);
            var tested = Assert.Single(stored.Devices);
            Assert.Equal((5001, true), (tested.DeviceId, tested.IsPrimary));
            var read = tested.Tests.Test.Points.OrderBy(p => p.PointNumber).Select(p => (p.Load.Load.Value, p.Load.UsedWeightIds.Count,
                p.AsFound.Value, p.AsFound.PercentError.Display.Single().Value, p.AsLeft.Value, p.AsLeft.PercentError.Display.Single().Value)).ToArray();
            Assert.Equal(new[] { (50m, 3, 49.98m, -0.04m, 50.01m, 0.02m), (150m, 2, 150.03m, 0.02m, 149.99m, -0.01m) }, read);
            Assert.Null(stored.CalibNotes.NextCalibDate);
        }


        /// <summary> The queue calls that reach the device registry, by the service tool they name. </summary>
        private sealed class QueuedTools : Castle.DynamicProxy.IInterceptor
        {
            public readonly System.Collections.Generic.List<object> Tools = new System.Collections.Generic.List<object>();

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IArmService.SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync))
                    Tools.Add(invocation.Arguments[5]);
                invocation.Proceed();
            }
        }

        /// <summary>
        /// A finished certificate is queued for upload as a BTR document, as a cancelled one is (it was queued as the
        /// Micrologger's).
        /// </summary>
        [Fact]
        public async Task A_finished_certificate_is_queued_as_a_btr_document()
        {
            var queued = new QueuedTools();
            _fixture.Container.Register(Component.For<IArmService>()
                .Instance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithTarget(Resolve<IArmService>(), queued)).IsDefault());
            var device = DeviceId.Create(4711).Value;
            Assert.True((await Mediator.Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "BTRM", ServiceProvider = "SP",
                    ArmDevice = new ArmDevice
                    {
                        Id = device.Value, CustomerId = 7, ModelType = "Balance",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 7, Name = "Customer" },
                        DeviceConfigurationWeighingData = new PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing
                        {
                            Ranges = 1, Capacity1 = 200m, D1 = 0.01m, E1 = 0.1m, UnitOfMeasure = "kg", InstrumentType = "SR"
                        }
                    }
                }
            })).IsSuccess);
            Resolve<IWorkflowStateHook>().SetState(new BtrWorkflowState(Id, device));

            await Mediator.Publish(new PRIRONOR.Certificates.Shared.Domain.Certificate.Events.CertificateFinishedEvent());

            Assert.Equal(ServiceTools.Btr, Assert.Single(queued.Tools));
        }


        private static T Ok<T>(CSharpFunctionalExtensions.Result<T, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> result)
        {
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.PropertyName + ": " + e.ErrorMessage)) : null);
            return result.Value;
        }
    }
}
