using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.ScreenElements.ViewModel;
using NorreRo.AWICC.Screens.FinalScreen;
using NorreRo.AWICC.Screens.FinalScreen.ViewModel;
using NorreRo.AWICC.Screens.Progress;
using NorreRo.AWICC.Screens.Progress.Services;
using NorreRo.AWICC.Screens.Progress.ViewModel;
using NorreRo.AWICC.Screens.WeightSet;
using NorreRo.AWICC.Screens.WeightSet.ViewModel;
using NorreRo.AWICC.Workflow;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.CommonUi.ScreenElements.Pager.Models;
using NorreRo.CommonUi.Screens.SelectWeightSets;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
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
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.CompleteStaticEccentricityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoadValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.CompleteTestLoadCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.PerformTestLoadCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetPackageCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.CalculateTestLoadCalibrationResults;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetSelectedEquipmentWeightSets;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using CertificateTestId = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.CertificateTestId;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The WEIGHTSET-SELECTION, PROGRESS and FINAL-SCREEN steps, registered by name as the module's screens installer
    /// registers them, over the application layer's real handlers, for new devices of the registry and the weight sets
    /// of its equipment; the tests' own screens are driven by the commands they send.
    /// </summary>
    public sealed class FinalScreensTests : IDisposable
    {

        /// <summary> The weight set picker as a user answers it: the named set ticked, OK. </summary>
        private sealed class Picker : IVisualizationService
        {
            public string Pick { get; set; }
            public int Shown { get; private set; }

            public bool ShowModalWorkspace(IWorkspaceModel workspaceModel, Func<IWorkspaceModel, Task> onLoaded = null, bool closeButtonVisible = true,
                System.Windows.Window owner = null)
            {
                Shown++;
                var picker = (AllWeightSetsWorkspace)workspaceModel;
                picker.Initialize(CancellationToken.None).GetAwaiter().GetResult();
                picker.WeightSets.Single(s => s.Dto.WeightSetNumber == Pick).Selected.Value = true;
                return picker.SelectedCount > 0;
            }

            public Task ShowWorkspace(IWorkspaceModel workspaceModel, bool useSingleWindow = true) => Task.CompletedTask;
            public Task HideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
            public Task UnhideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
        }

        private static readonly decimal[] F1 = { 500m, 200m, 200m, 100m, 50m, 20m, 20m, 10m, 5m, 2m, 2m, 1m };
        internal static readonly decimal[] M1 = new[] { 2000m, 1000m }.Concat(F1).ToArray();

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;
        private readonly Picker _picker = new Picker();

        public FinalScreensTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> A weight set of the registry's equipment: its weights in grams, with the class's MPE. </summary>
        internal static Equipment WeightSet(long id, string number, string weightClass, decimal[] nominals) => new Equipment
        {
            Id = id, EquipmentNumber = number, CertificateNumber = "C-" + number, EquipmentType = new EquipmentType { Id = 1, Name = "Weight Set" },
            DateOfIssue = DateTime.Today.AddMonths(-2), CalibrationDueDate = DateTime.Today.AddYears(1),
            Details = $"<Details><EquipmentAttribute Name=\"WeightSetType\" Value=\"OIML\" /><EquipmentAttribute Name=\"Class\" Value=\"{weightClass}\" />"
                + "<EquipmentAttribute Name=\"WeightSystem\" Value=\"Metric\" />"
                + string.Concat(nominals.Select((n, i) => $"<WeightDetail Nominal=\"{n}\" NominalUom=\"g\" Order=\"{i + 1}\" Uncertainty=\"{n / 600000m}\" Tolerance=\"{n / 200000m}\" />"))
                + "</Details>"
        };

        /// <summary>
        /// Device 42 as a user's registry gives it (manufacturer and asset number left empty), an F1 and an M1 weight set in
        /// its equipment; the certificate created with the method selection's test methods (manual readings, the test loads
        /// on lane 1, conveyor 1), the device screen's temperature range and its dynamic test load.
        /// </summary>
        private async Task NewCertificate(params AutomaticWeighing.Range[] ranges)
        {
            var data = new DataFolder(_first.Root);
            _first.RegistryDevice(ranges);
            data.WriteList("equipment.xml", "Equipment", new[] { WeightSet(1, "F1-1", "F1", F1), WeightSet(2, "M1-1", "M1", M1) });
            // The program's folder holds the shipped lookup files.
            Directory.CreateDirectory(Path.Combine(_first.Root, "LookupFiles"));
            foreach (var lookup in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "LookupFiles")))
                File.Copy(lookup, Path.Combine(_first.Root, "LookupFiles", Path.GetFileName(lookup)), true);
            var m = _host.Mediator;
            await _host.CreateCertificate();
            AwiccHost.Ok(await m.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await m.Send(new SetTestMethodsCommand(new TestMethodsDto("Manual", false, 1, 1))));
            AwiccHost.Ok(await m.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 0.5m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));
            AwiccHost.Ok(await m.Send(new CreateDynamicTestLoadCommand()));
        }

        /// <summary> What the dynamic test load definition screen sends for one package on the conveyor. </summary>
        private async Task AddArticle()
        {
            var m = _host.Mediator;
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            AwiccHost.Ok(await m.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = "A-1", TestLoadId = "A-1", NominalNetWeight = 100m, NominalTareWeight = 25m, NominalGrossweight = 125m, Speed = 30m, TargetThroughput = 60m,
                    Length = 100m, Width = 50m, Height = 40m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            }));
        }

        /// <summary> The screen as the workflow resolves it by name, its elements and factories as the screens installer registers them. </summary>
        private T Screen<T>(string name)
        {
            if (!_host.Container.Kernel.HasComponent(name))
            {
                var proxies = new ProxyGenerator();
                var hook = new WorkflowStateHook();
                hook.SetState(new AwiccWorkflowState("C-42"));
                InstallerHelper.InstallWeightSetScreenNamed<WeightSetSelectionViewModel>(_host.Container, "WEIGHTSET-SELECTION");
                _host.Container.Register(
                    Component.For<IWorkflowStateHook>().Instance(hook).Named("test-hook").IsDefault(),
                    Component.For<IWorkflowRuntime>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IWorkflowRuntime>(new Unused())).Named("test-runtime").IsDefault(),
                    Component.For<IMasterWizardViewModel>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IMasterWizardViewModel>(new Unused())),
                    Component.For<IVisualizationService>().Instance(_picker),
                    Component.For<IPager>().ImplementedBy<Pager>().LifestyleTransient(),
                    Component.For<IOpinionMapper>().ImplementedBy<AwiccWeightSetOpinionMapper>(),
                    Component.For<IWeightSetStoreService>().ImplementedBy<NorreRo.AWICC.Services.WeightSetStoreService>(),
                    Component.For<ISubWorkflowService>().ImplementedBy<SubWorkflowService>().LifestyleTransient(),
                    Component.For<IHeaderModel>().ImplementedBy<AwiccHeaderModel>(),
                    Component.For<IWizardViewModel>().ImplementedBy<ProgressViewModel>().Named("PROGRESS").LifestyleTransient(),
                    Component.For<ArticleProgressViewModel>().LifestyleTransient(),
                    Component.For<LaneProgressViewModel>().LifestyleTransient(),
                    Component.For<ConveyorProgressViewModel>().LifestyleTransient(),
                    Component.For<IProgressScreenViewModelFactory>().AsFactory(),
                    Component.For<IWizardViewModel>().ImplementedBy<FinalScreenViewModel>().Named("FINAL-SCREEN").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<FinalScreenOptionalRemarksViewModel>().Named("FINAL-OPTIONAL-REMARKS").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<FinalScreenActionDatesViewModel>().Named("FINAL-PERFORMED-DATES").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<ArticleCertificateRemarksElementViewModel>().Named("DYNAMIC-TEST-LOAD-CERTIFICATE-REMARKS").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<MethodSelectionCertificateRemarksElementViewModel>().Named("METHOD-SELECTION-CERTIFICATE-REMARKS").LifestyleTransient(),
                    Component.For<AllWeightSetsTranslations>(), Component.For<WeightSetSelectionValidationTranslations>(), Component.For<WeightSetOpinionTranslations>(),
                    Component.For<ProgressTranslations>(), Component.For<MasterTranslations>(), Component.For<FinalScreenTranslations>(),
                    Component.For<FinalScreenCertificateStatementTranslations>(), Component.For<FinalScreenOptionalRemarksTranslations>(), Component.For<FinalScreenActionDatesTranslations>());
            }
            return (T)_host.Container.Resolve<IWizardViewModel>(name);
        }

        private async Task<T> Opened<T>(string name) where T : IWizardViewModel
        {
            var screen = Screen<T>(name);
            await screen.Initialize(CancellationToken.None);
            if (screen is ProgressViewModel progress)
                await progress.RefreshData(CancellationToken.None); // the view's Loaded command
            return screen;
        }

        /// <summary> Suspended, and resumed from the registry's queue by a new process of the program. </summary>
        private async Task Resume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
        }

        /// <summary> The stage switches the workflow crosses on the way to the given stage. </summary>
        private async Task Advance(int stages)
        {
            for (var i = 0; i < stages; i++)
                AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
        }

        /// <summary> A load of the picked M1 set's weights (their order numbers), as near the suggested load (else half the capacity) as they come. </summary>
        private static LoadCandidate Load(RangedNumeric suggested)
        {
            var target = suggested.RoundedValue > 0 ? suggested.RoundedValue : suggested.Maximum.Value / 2;
            var used = new List<WeightId>();
            foreach (var (w, i) in M1.Select((w, i) => (w, i)))
                if (used.Sum(x => x.Nominal) + w <= target)
                    used.Add(WeightId.Create("M1-1", w, i + 1).Value);
            return new LoadCandidate { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(Numeric.Create(used.Sum(x => x.Nominal)), suggested.Minimum,
                suggested.Maximum, suggested.IncrementDeltaStep, suggested.DecrementDeltaStep), UsedWeights = used.ToArray() } };
        }

        /// <summary>
        /// What the static tests' screens send: loads of weights, readings a unit off the load on both sides; the repeatability
        /// on each range given its offset (else on range 1, half a unit).
        /// </summary>
        private async Task StaticTests(params decimal[] repeatabilityOffsets)
        {
            var lane = new StaticTestProgressStateDto("AsFound", 1, 1);
            var m = _host.Mediator;
            AwiccHost.Ok(await m.Send(new PerformStaticEccentricityCommand(lane)));
            var load = Load((await m.Send(new GetStaticEccentricityTestQuery(lane))).Value.Setup.TestLoad.TestLoad);
            AwiccHost.Ok(await m.Send(new SetStaticEccentricityTestLoadCommand(lane) { TestLoad = load }));
            foreach (var (x, i) in (await m.Send(new GetStaticEccentricityTestQuery(lane))).Value.Execution.Indications.Select((x, i) => (x, i)))
                AwiccHost.Ok(await m.Send(new ConfirmStaticEccentricityIndicationCommand(lane, x.Id, load.TestLoad.TestLoad.RoundedValue + (i % 2 == 0 ? 1m : -1m))));
            AwiccHost.Ok(await m.Send(new CompleteStaticEccentricityTestCommand { State = lane, StaticEccentricityTestDto = (await m.Send(new GetStaticEccentricityTestQuery(lane))).Value }));

            AwiccHost.Ok(await m.Send(new CreateSEOITestCommand(lane)));
            foreach (var point in (await m.Send(new GetSEOITestQuery(lane))).Value.Setup.TestLoadList.Where(l => l.Value.RoundedValue > 0))
                AwiccHost.Ok(await m.Send(new SetSEOITestLoadValueCommand(lane, point.Position) { TestLoad = Load(point.Value) }));
            var eoi = (await m.Send(new GetSEOITestQuery(lane))).Value;
            foreach (var x in eoi.Execution.Indications.Select(x => x.Value))
                AwiccHost.Ok(await m.Send(new ConfirmSEOIIndicationCommand(lane, x.Id,
                    eoi.Setup.TestLoadList.Single(l => l.Position == x.Position).Value.RoundedValue + (x.Position % 2 == 0 ? 1m : -1m))));
            AwiccHost.Ok(await m.Send(new CompleteSEOITestCommand((await m.Send(new GetSEOITestQuery(lane))).Value)));

            foreach (var (offset, range) in (repeatabilityOffsets.Length > 0 ? repeatabilityOffsets : new[] { 0.5m }).Select((o, i) => (o, i + 1)))
            {
                AwiccHost.Ok(await m.Send(new PerformStaticRepeatabilityCommand(lane, range)));
                load = Load((await m.Send(new GetStaticRepeatabilityTestQuery(lane, range))).Value.Setup.TestLoad.TestLoad);
                AwiccHost.Ok(await m.Send(new SetStaticRepeatabilityTestLoadCommand(lane, range) { TestLoad = load }));
                foreach (var (x, i) in (await m.Send(new GetStaticRepeatabilityTestQuery(lane, range))).Value.Execution.Indications.Select((x, i) => (x, i)))
                    AwiccHost.Ok(await m.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(lane, range, x.Value.Id, load.TestLoad.TestLoad.RoundedValue + (i % 2 == 0 ? offset : -offset))));
                AwiccHost.Ok(await m.Send(new CompleteStaticRepeatabilityCommand(lane, range)));
            }
        }

        /// <summary> The expanded uncertainties at calibration (as found) by load, as the final screen's calculation stores them. </summary>
        private async Task<IEnumerable<(int, decimal)>> Uncertainties()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new CalculateUncertaintiesCommand()));
            return (await _host.Container.Resolve<IUncertaintyRepository>().GetAsMaybeAsync(CancellationToken.None)).Value.Value
                .AtCalibration[NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.AsFound].Select(u => (u.LoadPosition, u.ExpandedUncertainty.Value)).ToList();
        }

        /// <summary>
        /// A two-range device (1000 g d 1 g, 2000 g d 2 g) whose static tests are done with the picked M1 set: the
        /// uncertainties at calibration are the same in the process that took the tests and in a new one that resumed the
        /// suspended certificate (the resumed repeatability read back no unrounded standard deviation, so its term was 0, and
        /// d read back as 2.0 rounded U to two places, not one).
        /// </summary>
        [Fact]
        public async Task The_uncertainties_at_calibration_keep_the_repeatability_after_a_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 1000m, DValue = 1m }, new AutomaticWeighing.Range { Number = 2, Capacity = 2000m, DValue = 2m });
            _picker.Pick = "M1-1";
            Assert.True(await (await Opened<WeightSetSelectionViewModel>("WEIGHTSET-SELECTION")).Save(CancellationToken.None));
            await StaticTests(1m, 2m);
            var inOneProcess = await Uncertainties();

            await Resume();
            Assert.Equal(inOneProcess, await Uncertainties());
        }

        /// <summary> What the package calibration screen sends: the reference weights and the package weighed A-B-B-A, 0.5 g apart. </summary>
        private async Task PackageCalibration()
        {
            var m = _host.Mediator;
            var state = new CertificateProgressStateDto("AsFound", "A-1", 1, 1);
            AwiccHost.Ok(await m.Send(new PerformTestLoadCalibrationCommand(state)));
            var reference = Load(RangedNumeric.Create(Numeric.Create(125m), (decimal?)100m, 150m, 1m, 1m));
            AwiccHost.Ok(await m.Send(new SetPackageCalibrationCommand(state) { TestLoad = reference }));
            foreach (var x in (await m.Send(new GetTestLoadCalibrationIndicationsQuery(state))).Value)
                AwiccHost.Ok(await m.Send(new SetIndicationCommand(x.Value.Id, x.Value.Position % 3 == 1 ? 125m : 125.5m, null, state)));
            AwiccHost.Ok(await m.Send(new CompleteTestLoadCalibrationCommand("A-1", await m.Send(new CalculateTestLoadCalibrationResultsQuery
            {
                NominalWeight = 125m, StandardWeight1 = 125m, StandardWeight2 = 125m, TestLoad1 = 125.5m, TestLoad2 = 125.5m, Stage = "AsFound", LaneNumber = 1,
                ConveyorNumber = 1, WeightIds = reference.TestLoad.UsedWeights, AWIMassUnitOfMeasure = "g", ArticleId = "A-1"
            }))));
        }

        /// <summary> What the dynamic repeatability screen sends: readings half a gram off the package on both sides. </summary>
        private async Task DynamicRepeatability()
        {
            var m = _host.Mediator;
            var id = new CertificateTestIdDto { Stage = "AsFound", ArticleId = "A-1", LaneNumber = 1, ConveyorNumber = 1 };
            AwiccHost.Ok(await m.Send(new CreateDynamicRepeatabilityTestCommand(id)));
            foreach (var (x, i) in (await m.Send(new GetDynamicRepeatabilityQuery("A-1", 1, 1, "AsFound"))).Value.Execution.Indications.Select((x, i) => (x, i)))
                AwiccHost.Ok(await m.Send(new ConfirmDynamicRepeatabilityIndicationCommand(id, x.Value.Id, i % 2 == 0 ? 125.5m : 124.5m)));
            AwiccHost.Ok(await m.Send(new CompleteDynamicRepeatabilityTestCommand(new DynamicRepeatabilityTestCandidate
            {
                TestId = CertificateTestId.Create("AsFound", "A-1", 1, 1).Value
            })));
        }

        /// <summary>
        /// A 3000 g checkweigher of two ranges (1500 g d 0.5 g, 3000 g d 1 g, no e): the screen opens on an empty
        /// selection with the picker, where the technician ticks the M1 set of the registry's equipment; Next takes it,
        /// and the certificate resumed in a new process shows it again without asking.
        /// </summary>
        [Fact]
        public async Task The_weight_set_screen_takes_the_picked_M1_set_and_shows_it_again_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            _picker.Pick = "M1-1";
            var screen = await Opened<WeightSetSelectionViewModel>("WEIGHTSET-SELECTION");
            Assert.Equal((1, "M1-1", true), (_picker.Shown, Assert.Single(screen.Elements).Dto.WeightSetNumber, screen.IsValid));
            Assert.True(await screen.Save(CancellationToken.None));

            await Resume();
            Assert.Equal(M1.Length, Assert.Single((await _host.Mediator.Send(new GetSelectedEquipmentWeightSetsQuery())).Value.WeightSets.Value).Items.Count);
            screen = await Opened<WeightSetSelectionViewModel>("WEIGHTSET-SELECTION");
            Assert.Equal((1, "M1-1", true), (_picker.Shown, Assert.Single(screen.Elements).Dto.WeightSetNumber, screen.IsValid));
        }

        private static (string, string, string, string) States(ProgressViewModel screen)
        {
            var conveyor = screen.SelectedConveyor.Value;
            return (conveyor.StaticEccentricityTestState.Value, conveyor.StaticEOITestState.Value, conveyor.StaticRepeatabilityTestState.Value, conveyor.DynamicRepeatabilityTestState.Value);
        }

        private static (bool, bool, bool) Offered(ProgressViewModel screen) =>
            (screen.PerformStaticTestCommand.CanExecute(null), screen.PerformArticleCalibrationCommand.CanExecute(null), screen.PerformDynamicTestCommand.CanExecute(null));

        /// <summary>
        /// A 2000 g checkweigher (d 0.5 g, no e), the M1 set picked: the As Found progress screen opens on the lone
        /// conveyor with its static tests to do and neither package calibration nor dynamic test offered; once the static
        /// tests are done it offers the package calibration, and shows so again in the certificate resumed in a new
        /// process; with the package calibrated and its dynamic repeatability test done, the screen lets the technician go on.
        /// </summary>
        [Fact]
        public async Task The_progress_screen_follows_the_tests_across_a_resume_and_lets_go_once_all_are_done()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            await AddArticle();
            _picker.Pick = "M1-1";
            Assert.True(await (await Opened<WeightSetSelectionViewModel>("WEIGHTSET-SELECTION")).Save(CancellationToken.None));
            await Advance(1);
            var screen = await Opened<ProgressViewModel>("PROGRESS");
            Assert.Equal(("AsFound", 1, false), (screen.Stage, screen.SelectedConveyor.Value.ConveyorNumber, screen.IsValid));
            Assert.Equal(("Not started", "Not started", "Not started", "Not started"), States(screen));
            Assert.Equal((true, false, false), Offered(screen));

            await StaticTests();
            await screen.RefreshData(CancellationToken.None);
            // No tolerance was chosen, so there is no MPE to pass or fail against.
            Assert.Equal(("Completed", "Completed", "Completed", "Not started"), States(screen));
            Assert.Equal((true, true, false, false), (Offered(screen).Item1, Offered(screen).Item2, Offered(screen).Item3, screen.IsValid));
            screen.Dispose();

            await Resume();
            screen = await Opened<ProgressViewModel>("PROGRESS");
            Assert.Equal(("AsFound", 1), (screen.Stage, screen.SelectedConveyor.Value.ConveyorNumber));
            Assert.Equal(("Completed", "Completed", "Completed", "Not started"), States(screen));
            Assert.Equal((true, true, false), Offered(screen));

            await PackageCalibration();
            await DynamicRepeatability();
            await screen.RefreshData(CancellationToken.None);
            Assert.Equal(("Completed", "Completed", "Completed", "Completed"), States(screen));
            Assert.Equal(new ProgressTranslations().DynamicTestingArticleCompletion, screen.SelectedArticle.Value.ArticleDynamicTestingProgress.TestingProgressText.Value);
            Assert.True(screen.IsValid);
        }

        /// <summary> A 600 g checkweigher (d = e = 0.1 g) whose As Found dynamic repeatability test is done, at the final stage. </summary>
        private async Task<FinalScreenViewModel> FinalScreen()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            await AddArticle();
            await Advance(1);
            await DynamicRepeatability();
            await Advance(2);
            return await Opened<FinalScreenViewModel>("FINAL-SCREEN");
        }

        /// <summary> A value the technician enters; the screen validates (and stores) it in its change handler, which the test waits for. </summary>
        private static async Task Changed<T>(PRIRONOR.WPF.MVVM.ModelProperty.ViewModelProperty<T> field, T value, Func<bool> settled)
        {
            field.Value = value;
            for (var wait = 0; wait < 100 && !settled(); wait++)
                await Task.Delay(50);
        }

        /// <summary>
        /// Only As Found was tested: the final screen offers the As Found statements and refuses to finish until one is
        /// chosen; the technician chooses one, sets the next calibration date and leaves the optional remarks empty. Back on
        /// the final conditions screen the certificate is suspended; resumed in a new process, the final screen shows the
        /// next calibration date (it was read from nowhere, and gathering the dates again dropped it), and with the
        /// statement chosen again the certificate is finished and filed as completed.
        /// </summary>
        [Fact]
        public async Task The_final_screen_keeps_the_next_calibration_date_across_a_resume_and_finishes_the_certificate()
        {
            var screen = await FinalScreen();
            Assert.Equal(new[] { "AsFoundNoAdjustment", "AsFoundMaintenance", "AsFoundThirdParty" }, screen.CertificateStatements.Value.Select(x => x.Value));
            Assert.Null(screen.CertificateStatement.Value);
            Assert.False(screen.CertificateStatements.IsValid);
            await Changed(screen.CertificateStatement, screen.CertificateStatements.Value[1], () => screen.CertificateStatements.IsValid);
            var nextCalibration = DateTime.Today.AddYears(1);
            await Changed(screen.FinalScreenActionDatesViewModel.NextCalibrationDate, nextCalibration, () => screen.IsValid);
            Assert.True(screen.IsValid);
            Assert.NotNull(screen.FinalScreenActionDatesViewModel.LatestAsFoundDynamicCalibrationDate.Value);
            screen.Dispose();

            await Resume();
            screen = await Opened<FinalScreenViewModel>("FINAL-SCREEN");
            Assert.Equal(nextCalibration, screen.FinalScreenActionDatesViewModel.NextCalibrationDate.Value);
            await Changed(screen.CertificateStatement, screen.CertificateStatements.Value[1], () => screen.IsValid);
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            Assert.Equal("Completed", Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today)).Status);
        }

        /// <summary>
        /// Notes on the next calibration instead of a date: the technician goes back from the final screen and returns;
        /// the screen shows the notes again and finishes with them (gathering the dates again dropped them, and the screen
        /// did not show the stored notes).
        /// </summary>
        [Fact]
        public async Task Notes_on_the_next_calibration_come_back_when_the_final_screen_is_opened_again()
        {
            var screen = await FinalScreen();
            var dates = screen.FinalScreenActionDatesViewModel;
            await Changed(dates.NextCalibrationDateNotes, "With the line's yearly stop", () => dates.NextCalibrationDate.IsValid);
            screen.Dispose();

            screen = await Opened<FinalScreenViewModel>("FINAL-SCREEN");
            Assert.Equal("With the line's yearly stop", screen.FinalScreenActionDatesViewModel.NextCalibrationDateNotes.Value);
            await Changed(screen.CertificateStatement, screen.CertificateStatements.Value[0], () => screen.IsValid);
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
        }

        /// <summary>
        /// Without a next calibration date or notes the final screen shows it on the date and is not valid, so it is not
        /// finished (before, it was valid and Finish did nothing, with no message).
        /// </summary>
        [Fact]
        public async Task The_final_screen_shows_the_missing_next_calibration_date_and_is_not_valid_without_it()
        {
            var screen = await FinalScreen();
            await Changed(screen.CertificateStatement, screen.CertificateStatements.Value[0], () => screen.CertificateStatements.IsValid);

            Assert.False(screen.FinalScreenActionDatesViewModel.NextCalibrationDate.IsValid);
            Assert.False(screen.IsValid);
            await Changed(screen.FinalScreenActionDatesViewModel.NextCalibrationDate, DateTime.Today.AddMonths(6), () => screen.IsValid);
            Assert.True(screen.IsValid);
        }

        /// <summary>
        /// A certificate whose dynamic test load holds no article: the progress screen opens with nothing selected and
        /// nothing to perform (it threw when it selected the first article), so the technician can suspend it.
        /// </summary>
        [Fact]
        public async Task A_progress_screen_without_articles_opens_with_nothing_selected()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            await Advance(1);

            var screen = await Opened<ProgressViewModel>("PROGRESS");
            Assert.Empty(screen.ArticleItems);
            Assert.Equal((false, false, false), Offered(screen));
            Assert.False(screen.IsValid);
        }
    }
}
