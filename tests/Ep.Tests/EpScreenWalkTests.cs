using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.Screens.Linearity;
using NorreRo.EP.Screens.Linearity.ViewModel;
using NorreRo.EP.Screens.Repeatability;
using NorreRo.EP.Screens.Repeatability.ViewModel;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// EP's test set-up screens as the module's screens installer registers them, in the test's sub-workflow, on a new
    /// balance; what the technician types goes through the screen's own handlers.
    /// </summary>
    public class EpScreenWalkTests
    {
        /// <summary> Sets a field as the view does and lets the window's dispatcher run what its handlers post. </summary>
        internal static void Type(System.Action type)
        {
            var dispatcher = new EpTareRefusedTests.Dispatcher();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(dispatcher);
            try
            {
                type();
                dispatcher.Settle();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Assert.Empty(dispatcher.Escaped);
        }

        internal static void Register(Castle.Windsor.IWindsorContainer container, DataFolder data, string installer, params IRegistration[] translations)
        {
            container.Register(Component.For<ITestLoadLookupDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITestLoadLookupDialogService>(new EpTareRefusedTests.NoDialog())),
                Component.For<NorreRo.CommonUi.ScreenElements.TestLoad.TestLoadTranslations>(),
                Component.For<PRIRONOR.Certificates.Common.UtilitiesService.IUtilitiesService>().Instance(new UtilitiesServiceStandIn(data)),
                Component.For<PRIRONOR.Certificates.Common.Models.IAccProjectSettings>().UsingFactoryMethod(() => NorreRo.Core.Models.AccProjectSettings.Initialize()));
            container.Register(translations);
            typeof(NorreRo.EP.Installers.ScreensInstaller).GetMethod(installer, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { container });
            container.InstallTestLoadElement().InstallTestLoadLookup();
        }

        /// <summary>
        /// A new balance's linearity test comes with four points the program generates; on its setup screen the
        /// technician picks six, then three, and the test takes each (the generated points were taken for loads the user
        /// had overridden, which locked the count: the setup query's lock on opening, the screen's after each reload);
        /// its three points are then read and confirmed on the execution to a verdict.
        /// </summary>
        [Fact]
        public async Task A_new_balances_linearity_test_takes_the_number_of_points_picked_on_its_setup()
        {
            const string id = "TECH-052-121326-PHARMA";
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, id);
            var container = run._fixture.Container;
            var mediator = container.Resolve<IMediator>();
            await EpSensitivityTareTests.Started(mediator, id, linearity: true);
            var linearity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            T None<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new EpTareRefusedTests.NoDialog());
            Register(container, data, "InstallLinearity", Component.For<LinearityTranslations>(),
                Component.For<NorreRo.Engine.Services.IVisualizationService>().Instance(new EngineWalk.WizardWindow()),
                Component.For<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>().Instance(None<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>()),
                Component.For<NorreRo.CommonUi.Services.IDirectConnectionService>().Instance(None<NorreRo.CommonUi.Services.IDirectConnectionService>()),
                Component.For(typeof(NorreRo.CommonUi.Services.Indications.Editing.IIndicationsEditableStateOperator<>))
                    .ImplementedBy(typeof(NorreRo.CommonUi.Services.Indications.Editing.Impl.SingleEditingMethodOperator<>)).LifestyleTransient());
            container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>(id, linearity));
            var setup = (LinearityTestSetupViewModel)container.Resolve<IScreenElement>("LINEARITY-TEST-SETUP");
            await setup.Initialize(CancellationToken.None);

            Type(() => setup.NumberOfPoints.Value = 6);
            Assert.Equal(6, (await mediator.Send(new GetLinearityTestPointsQuery { Id = linearity })).Count());
            Type(() => setup.NumberOfPoints.Value = 3);

            Assert.Equal(3, (await mediator.Send(new GetLinearityTestPointsQuery { Id = linearity })).Count());
            Assert.Equal(3u, setup.NumberOfPoints.Value);

            // The execution: each reading typed off its load (0.1 g over and under), as its row sends it, is confirmed on
            // its row, and the all-confirmed flag the screen's rule reads follows (the row was marked without the change
            // event, so the flag stayed false); every point passes.
            using var execution = (LinearityTestExecutionViewModel)container.Resolve<IScreenElement>("LINEARITY-TEST-EXECUTION");
            await execution.Initialize(CancellationToken.None);
            var loads = (await mediator.Send(new GetLinearityTestPointsQuery { Id = linearity })).ToDictionary(p => p.PointId, p => p.TestLoad.TestLoad.OriginalValue);
            foreach (var row in execution.Indications.ToList())
                Assert.True((await mediator.Send(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                {
                    Reading = new AuditableLinearityTestPointReadingCandidate
                    {
                        ReadingId = row.Id, Value = RangedNumeric.Create(loads[row.Id.PointId] + (row.Id.PointId.PointNo % 2 == 0 ? 0.1m : -0.1m), null, null, null),
                        Source = ValueSource.ManualInput, Reason = ValueChangeReason.Operation
                    }
                })).IsSuccess);
            Assert.Equal(3, execution.Indications.Count(row => row.IsConfirmed.Value));
            Assert.True(execution.AllIndicationsConfirmed.Value);
            Assert.All(await mediator.Send(new GetLinearityResultsQuery { Id = linearity }), point => Assert.Equal(TestResult.Passed, point.Result));
        }

        /// <summary>
        /// A new balance offers no stored tests: the technician adds a repeatability test on the progress summary and
        /// types its smallest net weight on its setup. The value is stored and stays in the field, whose rule is met
        /// (the value coming back from the certificate went through the field's own before-change handler, which sent
        /// it again and dropped it, so the field stayed empty and required).
        /// </summary>
        [Fact]
        public async Task The_smallest_net_weight_typed_on_a_repeatability_setup_stays_in_its_field()
        {
            const string id = "TECH-053-121326-PHARMA";
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, id);
            var container = run._fixture.Container;
            var mediator = container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(mediator, id);
            await mediator.Send(new SetTestMethodsCommand { Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true, RepeatabilityTests = new List<RepeatabilityTestSetupDto>() });
            await mediator.Send(new AddRepeatabilityTestCommand { Stage = CertificateStage.AsFound });
            var test = Assert.Single((await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Repeatability.RepeatabilityTests).Id;
            Register(container, data, "InstallRepeatability", Component.For<RepeatabilityTranslations>(), Component.For<RepeatabilityExecutionTranslations>());
            container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>(id, test));
            var setup = (RepeatabilityTestSetupViewModel)container.Resolve<IScreenElement>("REPEATABILITY-TEST-SETUP");
            await setup.Initialize(CancellationToken.None);

            Type(() => setup.SmallestNetWeight.Value = 500m);

            Assert.Equal(500m, (await mediator.Send(new GetRepeatabilityTestSetupQuery { Id = test })).SmallestNetWeight.Value.Value.OriginalValue);
            Assert.Equal(500m, setup.SmallestNetWeight.Value);
            Assert.True(setup.SmallestNetWeight.IsValid);
        }

        /// <summary>
        /// On a new balance's added repeatability test, a smallest net weight of 500 g typed on its setup, whose answer
        /// comes later than asked, is not put in the field before it is stored; the field then shows the 500 g stored.
        /// </summary>
        [Fact]
        public async Task A_smallest_net_weight_answered_later_is_shown_only_as_stored()
        {
            const string id = "TECH-054-121326-PHARMA";
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, id);
            var container = run._fixture.Container;
            var mediator = container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(mediator, id);
            await mediator.Send(new SetTestMethodsCommand { Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true, RepeatabilityTests = new List<RepeatabilityTestSetupDto>() });
            await mediator.Send(new AddRepeatabilityTestCommand { Stage = CertificateStage.AsFound });
            var test = Assert.Single((await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Repeatability.RepeatabilityTests).Id;
            Register(container, data, "InstallRepeatability", Component.For<RepeatabilityTranslations>(), Component.For<RepeatabilityExecutionTranslations>());
            container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>(id, test));
            var late = new EpTareRefusedTests.LateMediator(mediator);
            var setup = (RepeatabilityTestSetupViewModel)container.Resolve<IScreenElement>("REPEATABILITY-TEST-SETUP", new Castle.MicroKernel.Arguments().AddNamed("mediator", late));
            await setup.Initialize(CancellationToken.None);

            decimal? shown = null;
            Type(() =>
            {
                late.Hold();
                setup.SmallestNetWeight.Value = 500m;
                shown = setup.SmallestNetWeight.Value;
                late.Release();
            });

            Assert.Equal(((decimal?)null, 500m), (shown, setup.SmallestNetWeight.Value));
        }

        /// <summary> The method selection's repeatability test of a new balance, its setup opened under the window's dispatcher. </summary>
        private static async Task<(TestId, RepeatabilityTestSetupViewModel)> RepeatabilitySetup(EpWalkTests run, DataFolder data, string id)
        {
            var container = run._fixture.Container;
            var mediator = container.Resolve<IMediator>();
            await EccentricityScreenTests.Started(mediator, id, finished: false);
            var test = Assert.Single((await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Repeatability.RepeatabilityTests).Id;
            await mediator.Send(new SetupRepeatabilityTestCommand { TestId = test });
            Register(container, data, "InstallRepeatability", Component.For<RepeatabilityTranslations>(), Component.For<RepeatabilityExecutionTranslations>());
            container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>(id, test));
            var setup = (RepeatabilityTestSetupViewModel)container.Resolve<IScreenElement>("REPEATABILITY-TEST-SETUP");
            Type(() => setup.Initialize(CancellationToken.None).GetAwaiter().GetResult());
            return (test, setup);
        }

        /// <summary>
        /// A new balance's repeatability test of the method selection (2000 g of the primary set's 2 kg piece, no tare),
        /// set up as the progress summary opens it: its setup opens as stored, unlocked and valid, with nothing reaching the
        /// dispatcher (the stored load was set on the screen with all its events, so it went out again as the technician's
        /// input and locked the setup, the load element's read-back throwing ReadOnlyException; and the blank tare failed
        /// the capacity rule, so the setup stayed invalid).
        /// The technician types another load (1000 g) on that setup: the test takes it, with nothing reaching the
        /// dispatcher, and the setup stays editable until a reading is entered, sent as its row sends it (the first
        /// reading the load fills came with the load's own reason, so it was confirmed and locked the setup and its
        /// screen, and the load element's read-back threw ReadOnlyException to the dispatcher).
        /// </summary>
        [Fact]
        public async Task A_load_typed_on_a_repeatability_setup_is_taken_and_leaves_it_editable()
        {
            const string id = "TECH-055-121326-PHARMA";
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, id);
            var mediator = run._fixture.Container.Resolve<IMediator>();
            var (test, setup) = await RepeatabilitySetup(run, data, id);
            Assert.Equal(2000m, setup.TestLoad.TestLoad.TestLoad.OriginalValue);
            Assert.False(setup.TestLoad.IsReadonly);
            Assert.True(setup.IsValid);

            Type(() => setup.TestLoad.SetValue(1000m, PRIRONOR.WPF.MVVM.ValueChangeEvents.All));

            var stored = await mediator.Send(new GetRepeatabilityTestSetupQuery { Id = test });
            Assert.Equal((1000m, false), (stored.TestLoad.Value.TestLoad.OriginalValue, stored.TestLoad.Locked));
            Assert.False(setup.TestLoad.IsReadonly);
            Type(() => mediator.Send(new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>
            {
                Reading = new AuditableRepeatabilityTestReadingCandidate { ReadingId = TestReadingId.Create(TestPointId.Create(test, 1).Value, 1).Value, Value = RangedNumeric.Create(1000m, null, null, null) }
            }).GetAwaiter().GetResult());
            Assert.True(setup.TestLoad.IsReadonly);
        }
    }
}
