using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Screens.CommonElements.Audit;
using NorreRo.AWICC.Screens.CommonElements.Factories;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Screens.DynamicEccentricity;
using NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel;
using NorreRo.AWICC.Screens.DynamicRepeatability;
using NorreRo.AWICC.Screens.PackageCalibration;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel;
using NorreRo.AWICC.Services;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.Providers;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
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
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicEccentricityTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using CertificateTestId = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.CertificateTestId;
using CertificateStage = NorreRo.Common.Domain.Common.ValueObjects.CertificateStage;
using MassUnit = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;
using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;
using WeightSetClass = PRIRONOR.Certificates.Shared.Enums.WeightSetClass;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The progress screen's PACKAGE-CALIBRATION-SCREEN and the DYNAMIC-ECCENTRICITY step, registered by name as the
    /// module's screens installer registers them, over the application layer's real handlers, for new devices of the
    /// registry with manual entry; the tests before them (static and dynamic repeatability) are sent as their screens
    /// send them.
    /// </summary>
    public sealed class PackageEccentricityScreenTests : IDisposable
    {

        /// <summary> The restart dialog as a user answers it: the first reason, Restart. </summary>
        private sealed class RestartDialog : ICancelTestDialogFactory, IVisualizationService
        {
            private readonly CancelTestDialogTranslations _translations = new();
            public AbandonTestDialogViewModel CreateAbandonDialog() => throw new NotSupportedException();
            public RestartTestDialogViewModel CreateRestartDialog() => CreateRestartDialog(true);
            public RestartTestDialogViewModel CreateRestartDialog(bool dismissable) => new(dismissable, new DefaultRestartTestReasonsProvider(_translations), _translations);
            public void Release(WorkspaceModel model) { }
            public bool ShowModalWorkspace(IWorkspaceModel workspaceModel, Func<IWorkspaceModel, Task> onLoaded = null, bool closeButtonVisible = true, System.Windows.Window owner = null)
            {
                var dialog = (RestartTestDialogViewModel)workspaceModel;
                dialog.SelectedReason = dialog.Reasons.First();
                return true;
            }
            public Task ShowWorkspace(IWorkspaceModel workspaceModel, bool useSingleWindow = true) => Task.CompletedTask;
            public Task HideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
            public Task UnhideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
        }

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public PackageEccentricityScreenTests() => _host = _first;

        /// <summary> Where the running host keeps its certificate files. </summary>
        internal string CertificatesFolder => _host.CertificatesFolder;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary>
        /// Device 42 as a user's registry gives it (manufacturer and asset number left empty), a new certificate with
        /// manual entry and the tolerance given (OIML initial or none), one article "A-1" on conveyor 1, the F1 set WS-1
        /// chosen as the primary weights, and the static repeatability of each range read ten times (by 0.2 g).
        /// </summary>
        internal async Task NewCertificate(decimal net, decimal tare, bool oiml, params AutomaticWeighing.Range[] ranges)
        {
            _first.RegistryDevice(ranges);
            // The program's folder holds the shipped lookup files, the test load series among them.
            Directory.CreateDirectory(Path.Combine(_first.Root, "LookupFiles"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), Path.Combine(_first.Root, "LookupFiles", "TestLoadSeries.xml"));
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetTestMethodsCommand(new TestMethodsDto("Manual", false, 1, 1))));
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(!oiml, false, oiml, false, false, false), false)));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = "Cheese", TestLoadId = "A-1", NominalNetWeight = net, NominalTareWeight = tare, NominalGrossweight = net + tare, Speed = 30m, TargetThroughput = 60m,
                    Length = 100m, Width = 50m, Height = 40m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            }));
            AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            WeightSetItemDto Weight(int number, decimal nominal, decimal mpe) => new WeightSetItemDto
            {
                WeightId = WeightId.Create("WS-1", nominal, number).Value, NominalInGrams = nominal, NominalInUoM = nominal, CmvInGrams = nominal, CmvInUoM = nominal,
                ToleranceInGrams = mpe, ToleranceInUoM = mpe, NominalUnitOfMeasure = MassUnit.Gram, ToleranceUnitOfMeasure = MassUnit.Gram, UncertaintyUnitOfMeasure = MassUnit.Gram
            };
            AwiccHost.Ok(await _host.Mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", IsPrimary = true, Class = WeightSetClass.F1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric,
                Items = new[] { Weight(1, 500m, 0.008m), Weight(2, 100m, 0.0016m), Weight(3, 20m, 0.0004m), Weight(4, 5m, 0.0001m) }
            } } } }));
            var state = new StaticTestProgressStateDto("AsFound", 1, 1);
            foreach (var range in ranges)
            {
                AwiccHost.Ok(await _host.Mediator.Send(new PerformStaticRepeatabilityCommand(state, range.Number)));
                var test = (await _host.Container.Resolve<IStaticRepeatabilityRepository>()
                    .GetAsync(StaticRepeatabilityTestId.Create(CertificateStage.AsFound, 1, 1, range.Number).Value, CancellationToken.None)).Value;
                foreach (var (indication, i) in test.Execution.Indications.Select((x, i) => (x, i)))
                    AwiccHost.Ok(await _host.Mediator.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(state, range.Number, indication.Id.Id,
                        test.Setup.TestLoad.Value.RoundedValue + (i % 2) * 0.2m)));
            }
        }

        /// <summary> The article's dynamic repeatability (the step before eccentricity) read at the given values, and the eccentricity test planned. </summary>
        private async Task DynamicRepeatability(decimal reading, decimal step)
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SetDynamicEccentricityTestPlanMatrixCommand(true)));
            var id = new CertificateTestIdDto { Stage = "AsFound", ArticleId = "A-1", LaneNumber = 1, ConveyorNumber = 1 };
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicRepeatabilityTestCommand(id)));
            foreach (var (indication, i) in (await _host.Mediator.Send(new GetDynamicRepeatabilityQuery("A-1", 1, 1, "AsFound"))).Value.Execution.Indications.Select((x, i) => (x, i)))
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmDynamicRepeatabilityIndicationCommand(id, indication.Value.Id, reading + (i % 2) * step)));
            AwiccHost.Ok(await _host.Mediator.Send(new CompleteDynamicRepeatabilityTestCommand(new DynamicRepeatabilityTestCandidate { TestId = CertificateTestId.Create("AsFound", "A-1", 1, 1).Value })));
        }

        /// <summary> The screens and their elements as the screens installer registers them, in the sub-workflow of article A-1 on lane 1, conveyor 1. </summary>
        internal void Register()
        {
            var hook = new WorkflowStateHook();
            hook.SetState(new ProgressScreenSubWorkflowState("C-42", "AsFound", "A-1", 1, 1));
            var proxies = new ProxyGenerator();
            T Unused<T>() where T : class => proxies.CreateInterfaceProxyWithoutTarget<T>(new Unused());
            _host.Container.Register(
                Component.For<IWorkflowStateHook>().Instance(hook).Named("SUB-WORKFLOW-STATE").IsDefault(),
                Component.For<IHeaderModel>().ImplementedBy<AwiccHeaderModel>(),
                Component.For<IWizardViewModel>().ImplementedBy<PackageCalibrationViewModel>().Named("PACKAGE-CALIBRATION-SCREEN").LifestyleTransient(),
                Component.For<PackageCalibrationIndicationViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<PackageCalibrationExecutionViewModel>().Named("PACKAGE-CALIBRATION-EXECUTION").LifestyleTransient(),
                Component.For<PackageCalibrationTestLoadViewModel>().LifestyleTransient(),
                Component.For<IWizardViewModel>().ImplementedBy<DynamicEccentricityViewModel>().Named("DYNAMIC-ECCENTRICITY").LifestyleTransient(),
                Component.For<DynamicEccentricityIndicationViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicEccentricityTestResultsViewModel>().Named("DYNAMIC-ECCENTRICITY-TEST-RESULTS").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicEccentricityTestExecutionViewModel>().Named("DYNAMIC-ECCENTRICITY-TEST-EXECUTION").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicEccentricityTestSetupViewModel>().Named("DYNAMIC-ECCENTRICITY-TEST-SETUP").LifestyleTransient(),
                Component.For<IAwiccTestLoadViewModelFactory>().AsFactory(),
                Component.For<IIndicationViewModelFactory>().AsFactory(),
                Component.For<PackageCalibrationTranslations>(), Component.For<PackageCalibrationValidationTranslations>(), Component.For<PackageCalibrationTestLoadValidationTranslations>(),
                Component.For<DynamicEccentricityTranslations>(), Component.For<DynamicEccentricityValidationTranslations>(), Component.For<DynamicRepeatabilityTranslations>(),
                Component.For<MasterTranslations>(), Component.For<AwiccAuditabilityDialogTranslations>(),
                Component.For<IVisualizationService, ICancelTestDialogFactory>().Instance(new RestartDialog()),
                Component.For<IDirectConnectionService>().Instance(Unused<IDirectConnectionService>()),
                Component.For<IIndicationUSBService>().Instance(Unused<IIndicationUSBService>()),
                Component.For<ITestLoadLookupDialogService>().Instance(Unused<ITestLoadLookupDialogService>()),
                Component.For<ITestLoadLookupWorkspaceFactory>().Instance(Unused<ITestLoadLookupWorkspaceFactory>()),
                Component.For<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>().Instance(Unused<NorreRo.CommonUi.Screens.AuditabilityDialog.IAuditabilityDialogFactory>()),
                Component.For<NorreRo.CommonUi.Screens.AuditabilityDialog.V2.IAuditabilityDialogFactory>().Instance(Unused<NorreRo.CommonUi.Screens.AuditabilityDialog.V2.IAuditabilityDialogFactory>()),
                Component.For<IDialogService>().Instance(Unused<IDialogService>()));
        }

        internal async Task<T> Open<T>(string name) where T : IWizardViewModel
        {
            var screen = (T)_host.Container.Resolve<IWizardViewModel>(name);
            await screen.Initialize(CancellationToken.None);
            return screen;
        }

        /// <summary> The certificate suspended, then resumed from the registry's queue in a new process of the program. </summary>
        internal async Task SuspendAndResume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            // The resumed certificate shows its progress screen, whose tests are opened from there.
            await _host.Mediator.Send(new GetProgressDataQuery("AsFound"));
            Register();
        }

        /// <summary> The package calibration screen opened, its reference load typed (the weights are chosen for it) and A, B, B, A read. </summary>
        internal async Task<PackageCalibrationViewModel> CalibratePackage(decimal load, params decimal[] abba)
        {
            var screen = await Open<PackageCalibrationViewModel>("PACKAGE-CALIBRATION-SCREEN");
            screen.ReferenceWeightsTestLoadViewModel.Load.Value = load;
            foreach (var (indication, value) in screen.Execution.Indications.Zip(abba))
                indication.ConfirmCommand.Execute(value);
            return screen;
        }

        private static (decimal?, decimal?, decimal?) Results(PackageCalibrationViewModel screen) =>
            (screen.ReferenceGrossValue.Value, screen.ReferenceNetValue.Value, screen.MeasurementUncertainty.Value);

        private static Task Run(IndicationViewModel indication, string method, object argument) => (Task)typeof(IndicationViewModel)
            .GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(indication, new[] { argument });

        /// <summary> A reading's field focused (the earlier readings are confirmed and its side chosen), as its focus command runs it. </summary>
        private static Task Focus(IndicationViewModel indication) => Run(indication, "ConfirmPreviousIndications", CancellationToken.None);

        /// <summary> A reading focused, typed and confirmed, as its field's commands run it (WPF's command manager is not here). </summary>
        private static async Task Enter(IndicationViewModel indication, decimal value)
        {
            await Focus(indication);
            indication.Indication.Value = value;
            await Run(indication, "Confirm", (decimal?)value);
        }

        /// <summary>
        /// A 600 g checkweigher (d = e = 0.1 g) and a package of 100 g net, 25 g tare: the reference load is typed as
        /// 125 g, which the F1 weights make up (100 + 20 + 5 g); the weights read 124.9 and 125.0 g (A), the package 126.3
        /// and 126.4 g (B). By hand: gross = 125 + (126.3 + 126.4 - 124.9 - 125.0) / 2 = 126.4 g, net = 101.4 g, and
        /// U = 2 sqrt(2 (0.1)^2/12 + 0.0021^2 (1/3 + 1/27 + 1/48) + 0.11^2/10) = 0.107 -> 0.11 g. Next completes it, and
        /// the screen of the certificate resumed in a new process shows the load, its weights, readings and results.
        /// </summary>
        [Fact]
        public async Task A_package_calibration_made_of_weights_is_judged_completed_and_read_back_after_resume()
        {
            await NewCertificate(100m, 25m, true, new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            Register();
            var screen = await CalibratePackage(125m, 124.9m, 126.3m, 126.4m, 125.0m);
            var weights = new[] { WeightId.Create("WS-1", 100m, 2).Value, WeightId.Create("WS-1", 20m, 3).Value, WeightId.Create("WS-1", 5m, 4).Value };
            Assert.Equal(weights, screen.ReferenceWeightsTestLoadViewModel.UsedWeights);
            Assert.Equal((126.4m, 101.4m, 0.11m), Results(screen));
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();

            await SuspendAndResume();
            screen = await Open<PackageCalibrationViewModel>("PACKAGE-CALIBRATION-SCREEN");
            Assert.Equal(125m, screen.ReferenceWeightsTestLoadViewModel.Load.Value);
            Assert.Equal(weights, screen.ReferenceWeightsTestLoadViewModel.UsedWeights);
            Assert.Equal(new decimal?[] { 124.9m, 126.3m, 126.4m, 125.0m }, screen.Execution.Indications.Select(i => i.Indication.Value));
            Assert.All(screen.Execution.Indications, i => Assert.True(i.IsConfirmed.Value));
            Assert.Equal((126.4m, 101.4m, 0.11m), Results(screen));
        }

        /// <summary>
        /// A 2000 g checkweigher (d 0.5 g, no e), a package of 500 g net, 20 g tare: the load suggested is 520 g; the user
        /// takes 525 g (500 + 20 + 5 g). Opened again before Next, the screen shows 525 g with its weights (the package kept
        /// the suggested 520 g with the chosen weights, so the screen showed 520 g made of 525 g of weights) and the results
        /// are worked from it: gross = 525 + (521.5 + 522.0 - 524.5 - 525.0) / 2 = 522.0 g, net = 502.0 g.
        /// </summary>
        [Fact]
        public async Task A_changed_reference_load_comes_back_with_its_weights_when_the_screen_opens_again()
        {
            await NewCertificate(500m, 20m, false, new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            Register();
            var screen = await Open<PackageCalibrationViewModel>("PACKAGE-CALIBRATION-SCREEN");
            Assert.Equal(520m, screen.ReferenceWeightsTestLoadViewModel.Load.Value);
            screen.ReferenceWeightsTestLoadViewModel.Load.Value = 525m;
            screen.Dispose();

            screen = await Open<PackageCalibrationViewModel>("PACKAGE-CALIBRATION-SCREEN");
            Assert.Equal(525m, screen.ReferenceWeightsTestLoadViewModel.Load.Value);
            Assert.Equal(new[] { WeightId.Create("WS-1", 500m, 1).Value, WeightId.Create("WS-1", 20m, 3).Value, WeightId.Create("WS-1", 5m, 4).Value },
                screen.ReferenceWeightsTestLoadViewModel.UsedWeights);
            foreach (var (indication, value) in screen.Execution.Indications.Zip(new[] { 524.5m, 521.5m, 522.0m, 525.0m }))
                indication.ConfirmCommand.Execute(value);
            Assert.Equal((522.0m, 502.0m), (screen.ReferenceGrossValue.Value, screen.ReferenceNetValue.Value));
        }

        /// <summary>
        /// The 600 g checkweigher with the OIML initial tolerance (0.1 g): the package calibrated as above (101.4 g net)
        /// and its dynamic repeatability read at 101.4 and 101.6 g (mean 101.5 g). Each side takes 30 weighings; the left
        /// one is restarted and weighed again at 101.3, 101.4, 101.5 g, the right at 101.8, 101.9, 102.0 g. By hand against
        /// the calibrated 101.4 g: left mean 101.4 g (deviation -0.1 g, systematic error 0 passes, s = 0.083 g passes
        /// 0.24 g), right mean 101.9 g (deviation 0.4 g, systematic error 0.5 g fails), readings' errors -0.1 to 0.6 g
        /// fail 0.1 g. Next completes it; resumed in a new process the screen shows the setup, readings and results
        /// (the stored test kept neither its setup nor its results).
        /// </summary>
        [Fact]
        public async Task Dynamic_eccentricity_is_judged_against_the_calibrated_package_restarted_completed_and_read_back_after_resume()
        {
            await NewCertificate(100m, 25m, true, new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            Register();
            var package = await CalibratePackage(125m, 124.9m, 126.3m, 126.4m, 125.0m);
            Assert.True(await package.Save(CancellationToken.None));
            package.Dispose();
            await DynamicRepeatability(101.4m, 0.2m);

            var screen = await Open<DynamicEccentricityViewModel>("DYNAMIC-ECCENTRICITY");
            Assert.Equal((30, 101.4m, false, 0.1m), (screen.TestSetup.NumberOfRepeatingWeighings.Value, screen.TestSetup.ReferenceNetWeight.Value,
                screen.TestSetup.UseNominalNetweight.Value, screen.TestSetup.Tolerance.Value));
            async Task Weigh(DynamicEccentricityIndicationViewModel[] side, decimal first)
            {
                foreach (var (indication, i) in side.Select((x, i) => (x, i)))
                    await Enter(indication, first + i % 3 * 0.1m);
            }
            await Weigh(screen.TestExecution.LeftIndications.Value.ToArray(), 101.0m);
            await Weigh(screen.TestExecution.RightIndications.Value.ToArray(), 101.8m);
            await Focus(screen.TestExecution.LeftIndications.Value[0]);
            Assert.True(screen.RestartLeftBandCommand.CanExecute(null));
            screen.RestartLeftBandCommand.Execute(null);
            Assert.All(screen.TestExecution.LeftIndications.Value, i => Assert.False(i.IsConfirmed.Value));
            Assert.All(screen.TestExecution.RightIndications.Value, i => Assert.True(i.IsConfirmed.Value));
            await Weigh(screen.TestExecution.LeftIndications.Value.ToArray(), 101.3m);

            void Judged(DynamicEccentricityTestResultsViewModel r)
            {
                Assert.Equal((101.4m, -0.1m, 0m, TestResult.Passed, TestResult.Passed), (r.LeftMeanIndication.Value, r.LeftErrorValue.Value, r.LeftSystematicError.Value,
                    r.LeftSystematicErrorResult.Value, r.LeftStandardDeviationResult.Value));
                Assert.Equal((101.9m, 0.4m, 0.5m, TestResult.Failed), (r.RightMeanIndication.Value, r.RightErrorValue.Value, r.RightSystematicError.Value, r.RightSystematicErrorResult.Value));
                Assert.Equal((-0.1m, 0.6m, TestResult.Failed), (r.EccentricityError.MinError.Value, r.EccentricityError.MaxError.Value, r.EccentricityError.Result.Value));
                Assert.Equal(0.083m, r.LeftStandardDeviation.Value);
            }
            Judged(screen.TestResults);
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();

            await SuspendAndResume();
            screen = await Open<DynamicEccentricityViewModel>("DYNAMIC-ECCENTRICITY");
            Assert.Equal((30, 101.4m), (screen.TestSetup.NumberOfRepeatingWeighings.Value, screen.TestSetup.ReferenceNetWeight.Value));
            Assert.Equal(new decimal?[] { 101.3m, 101.4m, 101.5m }, screen.TestExecution.LeftIndications.Value.Take(3).Select(i => i.Indication.Value));
            Assert.All(screen.TestExecution.RightIndications.Value, i => Assert.True(i.IsConfirmed.Value));
            Judged(screen.TestResults);
        }

        /// <summary>
        /// A 3000 g checkweigher of two ranges (1500 g d 0.5 g, 3000 g d 1 g), no tolerance, a package of 2000 g net: the
        /// test takes 6 weighings a side at least. Fewer (3) are refused on the field, which stays open with the 6
        /// weighings (the test took them and the whole screen locked, so Next was refused with nothing shown and the
        /// number could not be put back); 8 are then taken.
        /// </summary>
        [Fact]
        public async Task Fewer_weighings_than_the_minimum_are_refused_on_the_field_which_stays_open()
        {
            await NewCertificate(2000m, 100m, false, new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            await DynamicRepeatability(2000m, 1m);
            Register();
            var screen = await Open<DynamicEccentricityViewModel>("DYNAMIC-ECCENTRICITY");
            var weighings = screen.TestSetup.NumberOfRepeatingWeighings;
            Assert.Equal(6, weighings.Value);

            weighings.Value = 3;
            Assert.False(weighings.IsValid);
            Assert.True(weighings.IsEnabled);
            Assert.Equal(6, screen.TestExecution.LeftIndications.Value.Count);

            weighings.Value = 8;
            Assert.True(weighings.IsValid);
            Assert.Equal((8, 8), (screen.TestExecution.LeftIndications.Value.Count, screen.TestExecution.RightIndications.Value.Count));
        }
    }
}
