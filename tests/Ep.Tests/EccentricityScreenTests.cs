using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.Screens.Eccentricity;
using NorreRo.EP.Screens.Eccentricity.ViewModel;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// The eccentricity screen (setup, readings and results) as its sub-workflow builds it, on a 6 kg balance whose
    /// repeatability test is finished.
    /// </summary>
    public class EccentricityScreenTests
    {
        /// <summary> The weight set screen: one primary set with a 1 kg and a 2 kg piece. </summary>
        internal static async Task SelectPrimarySet(IMediator mediator)
        {
            Assert.True((await mediator.Send(new SetSelectedWeightSetsCommand
            {
                WeightSets = new SelectWeightSetsCandidate
                {
                    WeightSets = new[]
                    {
                        new WeightSetDto
                        {
                            WeightSetNumber = "WS-1", IsPrimary = true, Class = WeightSetClass.F1, Type = PRIRONOR.Certificates.Common.Models.WeightSetType.OIML, WeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem.Metric,
                            Items = new[] { 1000m, 2000m }.Select(g => new WeightSetItemDto { WeightId = WeightId.Create("WS-1", g, 1).Value, NominalInGrams = g, NominalInUoM = g / 1000m, NominalUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Kilogram }).ToArray()
                        }
                    }
                }
            })).IsSuccess);
        }

        /// <summary> A new certificate with its repeatability (2000 g) finished and its eccentricity test set up from the
        /// setup the method selection offers (none on a new balance); or, not <paramref name="finished"/>, both only selected. </summary>
        internal static async Task Started(IMediator mediator, string id, bool finished = true)
        {
            var repeatability = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await EpResumeWalkTests.NewCertificate(mediator, id);
            await SelectPrimarySet(mediator);
            var offered = (await mediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsFound })).Eccentricity.AvailableTests;
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteEccentricity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = repeatability.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                },
                EccentricityTest = offered.Select(t => t.Value).SingleOrDefault()
            });
            if (!finished)
                return;
            await LinearitySetupTests.FinishRepeatability(mediator, repeatability);
            await mediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });
        }

        /// <summary> The eccentricity screen as the ECCENTRICITY-TEST sub-workflow resolves its one step (the module's
        /// screens installer), with what the host gives it: its window, no auditability dialog, no device connected. </summary>
        private static async Task<EccentricityViewModel> Screen(EpWalkTests run, DataFolder data, string id)
        {
            var container = run._fixture.Container;
            var test = (await container.Resolve<IMediator>().Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Eccentricity.Id;
            T None<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new EpTareRefusedTests.NoDialog());
            if (!container.Kernel.HasComponent("ECCENTRICITY"))
            {
                container.Register(Component.For<ITestLoadLookupDialogService>().Instance(None<ITestLoadLookupDialogService>()),
                    Component.For<NorreRo.CommonUi.ScreenElements.TestLoad.TestLoadTranslations>(), Component.For<EccentricityTranslations>(),
                    Component.For<PRIRONOR.Certificates.Common.UtilitiesService.IUtilitiesService>().Instance(new UtilitiesServiceStandIn(data)),
                    Component.For<PRIRONOR.Certificates.Common.Models.IAccProjectSettings>().UsingFactoryMethod(() => NorreRo.Core.Models.AccProjectSettings.Initialize()),
                    Component.For<IScreenElementFactory>().AsFactory(new PRIRONOR.CastleWindsor.Extensions.ByNameTypedFactoryComponentSelector()),
                    Component.For<NorreRo.Engine.Services.IVisualizationService>().Instance(new EngineWalk.WizardWindow()),
                    Component.For<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>().Instance(None<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>()),
                    Component.For<NorreRo.CommonUi.Services.IDirectConnectionService>().Instance(None<NorreRo.CommonUi.Services.IDirectConnectionService>()),
                    Component.For(typeof(NorreRo.CommonUi.Services.Indications.Editing.IIndicationsEditableStateOperator<>))
                        .ImplementedBy(typeof(NorreRo.CommonUi.Services.Indications.Editing.Impl.SingleEditingMethodOperator<>)).LifestyleTransient());
                typeof(NorreRo.EP.Installers.ScreensInstaller).GetMethod("InstallEccentricity", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { container });
                container.InstallTestLoadElement().InstallTestLoadLookup();
            }
            container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>(id, test));
            var screen = (EccentricityViewModel)container.Resolve<IWizardViewModel>("ECCENTRICITY");
            await screen.Initialize(CancellationToken.None);
            return screen;
        }

        /// <summary> Types on the screen as the window's dispatcher runs it; what reaches the dispatcher is kept. </summary>
        private static EpTareRefusedTests.Dispatcher OnDispatcher(params Action[] entries)
        {
            var dispatcher = new EpTareRefusedTests.Dispatcher();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(dispatcher);
            try
            {
                foreach (var entry in entries)
                {
                    entry();
                    dispatcher.Settle();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            return dispatcher;
        }

        /// <summary> The five readings on their rows (center first) around the load, each sent as its row sends it (the
        /// rows' navigation tracking is WPF's); the screen shows the verdict, all readings confirmed, and is finished. </summary>
        private static async Task ReadToVerdict(IMediator mediator, EccentricityViewModel screen, decimal load)
        {
            Assert.All(screen.TestExecution.Indications, row => Assert.False(row.Indication.IsReadonly));
            foreach (var (row, deviation) in screen.TestExecution.Indications.ToList().Zip(new[] { 0m, 0.1m, -0.1m, 0.2m, -0.2m }))
                Assert.True((await mediator.Send(new SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate>
                {
                    Reading = new AuditableEccentricityTestReadingCandidate { ReadingId = row.Id, Value = RangedNumeric.Create(load + deviation, null, null, null), Source = ValueSource.ManualInput, Reason = ValueChangeReason.Operation }
                })).IsSuccess);
            Assert.Equal(TestResult.Passed, screen.TestResults.Result.Value);
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
        }

        /// <summary>
        /// A new balance's eccentricity test (nothing stored to offer): the technician sets it up on the screen (its
        /// load, shape and tare open; the position None, which the field's rule refuses, changed to Front), reads the
        /// five positions and the screen shows the verdict; the finished test stays locked.
        /// </summary>
        [Fact]
        public async Task A_new_balance_s_eccentricity_test_is_set_up_on_its_screen_and_read_to_a_verdict()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, "TECH-051-121326-PHARMA");
            await Started(run._fixture.Container.Resolve<IMediator>(), "TECH-051-121326-PHARMA");
            using (var screen = await Screen(run, data, "TECH-051-121326-PHARMA"))
            {
                var setup = screen.TestSetup;
                Assert.Equal((false, false, false, false), (setup.TestLoad.IsReadonly, setup.Shape.IsReadonly, setup.Position.IsReadonly, setup.UseTare.IsReadonly));
                Assert.False(setup.Position.IsValid);
                Assert.All(screen.TestExecution.Indications, row => Assert.True(row.Indication.IsReadonly));
                Assert.Empty(OnDispatcher(() => setup.TestLoad.SetValue(1000m, PRIRONOR.WPF.MVVM.ValueChangeEvents.All), () => setup.UseTare.Value = false,
                    () => setup.Position.Value = Position.Front).Escaped);
                Assert.True(setup.IsValid);
                await ReadToVerdict(run._fixture.Container.Resolve<IMediator>(), screen, 1000m);
            }

            using var finished = await Screen(run, data, "TECH-051-121326-PHARMA");
            var locked = finished.TestSetup;
            Assert.Equal((true, true, true, true), (locked.TestLoad.IsReadonly, locked.Shape.IsReadonly, locked.Position.IsReadonly, locked.UseTare.IsReadonly));
            Assert.All(finished.TestExecution.Indications, row => Assert.True(row.Indication.IsReadonly));
        }

        /// <summary> A reading locks the setup; the technician restarts the test and its tare is open again. </summary>
        [Fact]
        public async Task A_restarted_eccentricity_test_takes_a_new_tare()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, "TECH-054-121326-PHARMA");
            var mediator = run._fixture.Container.Resolve<IMediator>();
            await Started(mediator, "TECH-054-121326-PHARMA");
            var test = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Eccentricity.Id;
            await mediator.Send(new SetEccentricityPointTareCommand { TestId = test, UseTare = false });
            Assert.True((await mediator.Send(new SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate>
            {
                Reading = new AuditableEccentricityTestReadingCandidate { ReadingId = TestReadingId.Create(TestPointId.Create(test, 1).Value, 1).Value, Value = RangedNumeric.Create(2000m, null, null, null), Source = ValueSource.ManualInput, Reason = ValueChangeReason.Operation }
            })).IsSuccess);
            Assert.True((await mediator.Send(new RestartEccentricityTestCommand<AuditableRestartEccentricityTestCandidate>
            {
                Test = new AuditableRestartEccentricityTestCandidate { TestId = test, Reason = ValueChangeReason.CancelInterrupted }
            })).IsSuccess);

            await mediator.Send(new SetEccentricityPointTareCommand { TestId = test, UseTare = true });

            Assert.True((await mediator.Send(new GetEccentricityTestSetupQuery { Id = test })).UseTare.Value);
        }

        /// <summary>
        /// The device's next certificate takes the eccentricity setup the first stored (position Back): None typed in
        /// the position field is refused on the field, with the program going on (the refusal reached the dispatcher,
        /// which closes the program); Left typed next is taken, and the five readings are read to a verdict.
        /// </summary>
        [Fact]
        public async Task From_a_stored_setup_a_None_position_is_refused_on_its_field_and_the_test_is_read_to_a_verdict()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using (var first = EpResumeWalkTests.Run(data, "TECH-052-121326-PHARMA"))
            {
                var mediator = first._fixture.Container.Resolve<IMediator>();
                await Started(mediator, "TECH-052-121326-PHARMA");
                var stored = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Eccentricity.Id;
                await mediator.Send(new SetEccentricityPlatformPositionCommand { TestId = stored, Position = Position.Back });
                await mediator.Send(new SetEccentricityPointTareCommand { TestId = stored, UseTare = false });
                await mediator.Publish(new CertificateFinishedEvent());
            }

            using var next = EpResumeWalkTests.Run(data, "TECH-053-121326-PHARMA");
            var nextMediator = next._fixture.Container.Resolve<IMediator>();
            await Started(nextMediator, "TECH-053-121326-PHARMA");
            using var screen = await Screen(next, data, "TECH-053-121326-PHARMA");
            var setup = screen.TestSetup;
            Assert.Equal(Position.Back, setup.Position.Value);

            Assert.Empty(OnDispatcher(() => setup.Position.Value = Position.None).Escaped);
            Assert.Equal(new EccentricityTranslations().FrontOfThePlatformRequired, Assert.Single(setup.Position.Errors).Value);
            Assert.Empty(OnDispatcher(() => setup.Position.Value = Position.Left).Escaped);
            Assert.True(setup.IsValid);
            Assert.Equal(Position.Left, (await nextMediator.Send(new GetEccentricityTestSetupQuery { Id = screen.TestExecution.Indications[0].Id.PointId.TestId })).Receptor.Value);
            await ReadToVerdict(nextMediator, screen, 2000m);
        }
    }
}
