using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Navigation.Commands;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Screens.DynamicRepeatability;
using NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel;
using NorreRo.AWICC.Screens.DynamicReproducibility;
using NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel;
using NorreRo.AWICC.Services;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmDynamicRepeatabilityIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicReproducibilityTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The DYNAMIC-REPRODUCIBILITY and DYNAMIC-REPEATABILITY screens, registered by name as the module's screens
    /// installer registers them, over the application layer's real handlers, in the sub-workflow's scope whose state
    /// names the article, lane and conveyor that the progress screen opened.
    /// </summary>
    public sealed partial class DynamicScreensTests : IDisposable
    {

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public DynamicScreensTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        private T Unset<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Unused());

        /// <summary>
        /// The device's direct connection: asked to discard its test order, it answers with the order given, as the service
        /// does once its busy dialog has closed (before the call returns).
        /// </summary>
        private sealed class Device : IInterceptor
        {
            private readonly TestOrderDto _answer;
            public Device(TestOrderDto answer) => _answer = answer;
            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IDirectConnectionService.DiscardTestOrderOrGetResponse))
                    _ = ((Func<TestOrderDto, Task>)invocation.Arguments[1])(_answer);
                else
                    new Unused().Intercept(invocation);
            }
        }

        /// <summary>
        /// A new certificate of the host's checkweigher (600 g, d 0.1 g, e 0.1 g) or of the ranges given, at As Found,
        /// with one article (100 g net, 125 g gross unless given) on lane 1, conveyor 1.
        /// </summary>
        private async Task NewCertificateWithArticle(decimal net = 100m, decimal gross = 125m, params AutomaticWeighing.Range[] ranges)
        {
            if (ranges.Length > 0)
                using (var file = System.IO.File.Create(System.IO.Path.Combine(_first.Root, "automaticWeighing", "42.xml")))
                    new System.Xml.Serialization.XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
                    {
                        AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                        MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                        Conveyors = new[] { new AutomaticWeighing.Conveyor { Number = 1, Ranges = ranges } },
                        Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
                    });
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = "A-1", TestLoadId = "A-1", NominalNetWeight = net, NominalTareWeight = gross - net, NominalGrossweight = gross, Speed = 30m, TargetThroughput = 60m,
                    Length = 100m, Width = 50m, Height = 40m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            }));
        }

        /// <summary> The screen as the dynamic tests sub-workflow shows it for article A-1, lane 1, conveyor 1. </summary>
        private TScreen Open<TScreen>(string name) where TScreen : IWizardViewModel
        {
            var c = _host.Container;
            if (!c.Kernel.HasComponent("DYNAMIC-TESTS-STATE"))
            {
                // The sub-workflow's state, as the engine's runtime sets it in the workflow's scope.
                var state = new WorkflowStateHook();
                state.SetState(new ProgressScreenSubWorkflowState("C-42", "AsFound", "A-1", 1, 1));
                c.Register(Component.For<IWorkflowStateHook>().Instance(state).Named("DYNAMIC-TESTS-STATE").IsDefault(),
                    Component.For<IWizardViewModel, DynamicRepeatabilityViewModel>().ImplementedBy<DynamicRepeatabilityViewModel>().Named("DYNAMIC-REPEATABILITY").LifestyleTransient(),
                    Component.For<DynamicRepeatabilityIndicationViewModel>().LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<DynamicRepeatabilityTestResultsViewModel>().Named("DYNAMIC-REPEATABILITY-TEST-RESULTS").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<DynamicRepeatabilityTestExecutionViewModel>().Named("DYNAMIC-REPEATABILITY-TEST-EXECUTION").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<DynamicRepeatabilityTestSetupViewModel>().Named("DYNAMIC-REPEATABILITY-TEST-SETUP").LifestyleTransient(),
                    Component.For<IDynamicRepeatabilityIndicationViewModelFactory>().AsFactory(),
                    Component.For<IWizardViewModel, DynamicReproducibilityViewModel>().ImplementedBy<DynamicReproducibilityViewModel>().Named("DYNAMIC-REPRODUCIBILITY").LifestyleTransient(),
                    Component.For<DynamicReproducibilityTestIndicationViewModel>().LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestResultsViewModel>().Named("DYNAMIC-REPRODUCIBILITY-TEST-RESULTS").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestExecutionViewModel>().Named("DYNAMIC-REPRODUCIBILITY-TEST-EXECUTION").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestSetupViewModel>().Named("DYNAMIC-REPRODUCIBILITY-TEST-SETUP").LifestyleTransient(),
                    Component.For<IIndicationViewModelFactory>().AsFactory(),
                    Component.For<DynamicRepeatabilityTranslations>(), Component.For<DynamicRepeatabilityValidationTranslations>(), Component.For<DynamicReproducibilityTranslations>(),
                    Component.For<CommonValidationTranslations>(), Component.For<MasterTranslations>(),
                    Component.For<IHeaderModel>().Instance(Unset<IHeaderModel>()), Component.For<IDialogService>().Instance(Unset<IDialogService>()),
                    Component.For<IDirectConnectionService>().Instance(Unset<IDirectConnectionService>()), Component.For<IIndicationUSBService>().Instance(Unset<IIndicationUSBService>()),
                    Component.For<IVisualizationService>().Instance(Unset<IVisualizationService>()), Component.For<IAuditabilityDialogFactory>().Instance(Unset<IAuditabilityDialogFactory>()));
            }
            return (TScreen)c.Resolve<IWizardViewModel>(name);
        }

        /// <summary> The indication's Confirm button (its command needs WPF's command manager). </summary>
        private static async Task Confirm(IndicationViewModel indication, decimal value) =>
            await (Task)typeof(IndicationViewModel).GetMethod("Confirm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(indication, new object[] { (decimal?)value });

        /// <summary> A value the screen sends on a change is handled in the background: waits until the screen shows its outcome. </summary>
        private static async Task Until(Func<bool> shown)
        {
            for (var i = 0; i < 200 && !shown(); i++)
                await Task.Delay(25);
            Assert.True(shown());
        }

        /// <summary> The technician suspends; the certificate is resumed by a new process of the program. </summary>
        private async Task SuspendAndResume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
        }

        private async Task<(string Reproducibility, string Repeatability)> Progress()
        {
            var conveyor = (await _host.Mediator.Send(new GetProgressDataQuery("AsFound"))).ArticleItems.Single().LaneItems.Single().ConveyorItems.Single();
            return (conveyor.DynamicReproducibilityTestState, conveyor.DynamicRepeatabilityTestState);
        }

        /// <summary>
        /// The reproducibility screen opens on five readings at the 100 g reference (its validation threw: no
        /// specification), takes readings below and above it, shows their lowest, highest and span, completes on
        /// Next, and shows the readings again when the certificate is resumed in a new process.
        /// </summary>
        [Fact]
        public async Task The_reproducibility_screen_takes_readings_on_both_sides_of_the_reference_completes_and_shows_them_after_a_resume()
        {
            await NewCertificateWithArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new SetDynamicReproducibilityTestPlanMatrixCommand(true)));
            var screen = Open<DynamicReproducibilityViewModel>("DYNAMIC-REPRODUCIBILITY");
            await screen.Initialize(CancellationToken.None);
            var readings = screen.TestExecution.Indications.Value;
            Assert.Equal(new decimal?[] { 100m, 100m, 100m, 100m, 100m }, readings.Select(r => r.Indication.Value));

            foreach (var (reading, value) in readings.Zip(new[] { 99.8m, 100.3m, 100.1m, 99.9m, 100.2m }))
                await Confirm(reading, value);

            Assert.True(screen.IsValid);
            Assert.Equal((99.8m, 100.3m, 0.5m), (screen.TestResults.MinimumIndication.Value, screen.TestResults.MaximumIndication.Value, screen.TestResults.IndicationSpan.Value));
            Assert.True(await screen.Save(CancellationToken.None));
            Assert.Equal("Completed", (await Progress()).Reproducibility);

            await SuspendAndResume();
            screen = Open<DynamicReproducibilityViewModel>("DYNAMIC-REPRODUCIBILITY");
            await screen.Initialize(CancellationToken.None);
            Assert.Equal(new decimal?[] { 99.8m, 100.3m, 100.1m, 99.9m, 100.2m }, screen.TestExecution.Indications.Value.Select(r => r.Indication.Value));
            Assert.All(screen.TestExecution.Indications.Value, r => Assert.True(r.IsConfirmed.Value));
            Assert.Equal(0.5m, screen.TestResults.IndicationSpan.Value);
        }

        /// <summary>
        /// The reproducibility test is offered for abandoning while no reading is confirmed and for restarting once one
        /// is (the test's flags were never set, so neither was offered); the restart, with its reason, starts the
        /// readings again at the reference.
        /// </summary>
        [Fact]
        public async Task A_reproducibility_test_may_be_abandoned_until_a_reading_is_confirmed_and_restarted_after()
        {
            await NewCertificateWithArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new SetDynamicReproducibilityTestPlanMatrixCommand(true)));
            var screen = Open<DynamicReproducibilityViewModel>("DYNAMIC-REPRODUCIBILITY");
            await screen.Initialize(CancellationToken.None);
            Assert.Equal((true, false), (screen.CanBeAbandoned.Value, screen.CanBeRestarted.Value));

            await Confirm(screen.TestExecution.Indications.Value[0], 99.7m);
            Assert.Equal((false, true), (screen.CanBeAbandoned.Value, screen.CanBeRestarted.Value));

            await screen.Restart(ValueChangeReason.IncorrectWeight, CancellationToken.None);
            Assert.All(screen.TestExecution.Indications.Value, r => Assert.Equal((100m, false), (r.Indication.Value, r.IsConfirmed.Value)));
        }

        /// <summary>
        /// A repeatability test that the device takes is restarted while the device holds no test order: its answer has no
        /// order response, which counts as no readings, so the restart goes on (storing the answer threw, and the restart
        /// was dropped).
        /// </summary>
        [Fact]
        public async Task A_restart_of_a_test_the_device_takes_goes_on_when_the_device_answers_without_an_order()
        {
            await NewCertificateWithArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, true, false, false, false, false), false)));
            _host.Container.Register(Component.For<IDirectConnectionService>()
                .Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDirectConnectionService>(new Device(new TestOrderDto()))).Named("DEVICE").IsDefault());
            var screen = Open<DynamicRepeatabilityViewModel>("DYNAMIC-REPEATABILITY");
            await screen.Initialize(CancellationToken.None);
            screen.IsManualEntry.Value = false;

            var options = new RestartOptions();
            await screen.Restart(options, CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal((true, true), (options.Continue, options.SkipAuditReasonSelection));
        }

        /// <summary>
        /// With a custom tolerance the technician enters the systematic error MPE (0.25 g) on the repeatability screen
        /// and takes 20 readings below and above the 100 g reference: the 100.3 g readings fail their MPE, so the test
        /// fails though its systematic error (0.06 g) passes; a restart and readings within the MPE pass it, Next
        /// completes it, and the resumed certificate shows the MPE, readings and verdict again.
        /// </summary>
        [Fact]
        public async Task The_repeatability_screen_judges_readings_against_the_mpe_entered_restarts_completes_and_shows_them_after_a_resume()
        {
            await NewCertificateWithArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, true, false, false, false, false), false)));
            var screen = Open<DynamicRepeatabilityViewModel>("DYNAMIC-REPEATABILITY");
            await screen.Initialize(CancellationToken.None);
            Assert.Equal(20, screen.TestExecution.Indications.Value.Count);
            screen.TestSetup.MPESystematicError.Value = 0.25m;
            await Until(() => screen.TestResults.Result.Value == TestResult.Passed);

            var readings = screen.TestExecution.Indications.Value;
            for (var i = 0; i < readings.Count; i++)
                await Confirm(readings[i], new[] { 99.8m, 100.3m, 100.1m, 99.9m, 100.2m }[i % 5]);
            var results = screen.TestResults;
            Assert.Equal(TestResult.Failed, readings[1].Result.Value);
            Assert.Equal((100.06m, 0.190m, 0.06m, TestResult.Passed, -0.2m, 0.3m, TestResult.Failed),
                (results.Mean.Value, results.StandardDeviation.Value, results.SystematicError.Value, results.SystematicErrorResult.Value, results.MinError.Value, results.MaxError.Value, results.Result.Value));

            Assert.True(screen.CanBeRestarted.Value);
            await screen.Restart(ValueChangeReason.IncorrectWeight, CancellationToken.None);
            readings = screen.TestExecution.Indications.Value;
            for (var i = 0; i < readings.Count; i++)
                await Confirm(readings[i], i % 2 == 0 ? 99.8m : 100.2m);
            Assert.Equal(TestResult.Passed, screen.TestResults.Result.Value);
            Assert.True(await screen.Save(CancellationToken.None));
            Assert.Equal("Pass", (await Progress()).Repeatability);

            await SuspendAndResume();
            screen = Open<DynamicRepeatabilityViewModel>("DYNAMIC-REPEATABILITY");
            await screen.Initialize(CancellationToken.None);
            Assert.Equal(0.25m, screen.TestSetup.MPESystematicError.Value);
            Assert.Equal(100.2m, screen.TestExecution.Indications.Value[19].Indication.Value);
            Assert.Equal((0.2m, TestResult.Passed), (screen.TestResults.MaxError.Value, screen.TestResults.Result.Value));
        }

        /// <summary>
        /// Picking the fifth repeatability reading while none is confirmed locks the three readings before the two it
        /// leaves open (the lock read past the confirmed readings and threw).
        /// </summary>
        [Fact]
        public async Task Picking_a_repeatability_reading_past_the_confirmed_ones_locks_the_readings_before_it()
        {
            await NewCertificateWithArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, true, false, false, false, false), false)));
            var screen = Open<DynamicRepeatabilityViewModel>("DYNAMIC-REPEATABILITY");
            await screen.Initialize(CancellationToken.None);

            await screen.SelectedPositionChanged(5, CancellationToken.None);
            Assert.Equal(new[] { false, false, false, true, true },
                screen.TestExecution.Indications.Value.Take(5).Select(r => ((DynamicRepeatabilityIndicationViewModel)r).IsEnabled.Value));
        }

        /// <summary>
        /// On a 2000 g checkweigher (d = e = 0.5 g) an OIML test of a 1000 g net, 1100 g gross article is created with the 30 weighings of its gross weight (above
        /// 1 kg), and completes with them (completion asked the 60 of the net weight).
        /// </summary>
        [Fact]
        public async Task A_repeatability_test_completes_with_the_number_of_weighings_it_was_created_with()
        {
            await NewCertificateWithArticle(1000m, 1100m, new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m, E = 0.5m });
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false), new TolerancesToApplyDto(false, false, false, true, false, false), false)));
            var id = new CertificateTestIdDto { Stage = "AsFound", ArticleId = "A-1", LaneNumber = 1, ConveyorNumber = 1 };
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicRepeatabilityTestCommand(id)));
            var readings = (await _host.Mediator.Send(new GetDynamicRepeatabilityQuery("A-1", 1, 1, "AsFound"))).Value.Execution.Indications;
            Assert.Equal(30, readings.Count);
            foreach (var reading in readings)
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmDynamicRepeatabilityIndicationCommand(id, reading.Value.Id, 1000.5m)));

            AwiccHost.Ok(await _host.Mediator.Send(new CompleteDynamicRepeatabilityTestCommand(new DynamicRepeatabilityTestCandidate { TestId = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.CertificateTestId.Create("AsFound", "A-1", 1, 1).Value })));
        }
    }
}
