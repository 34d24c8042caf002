using System;
using System.Collections.Generic;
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
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.CommonElements.Factories;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication;
using NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.Repeatability;
using NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The static tests' screens (eccentricity, error of indication, repeatability) through their real view models,
    /// registered by name as the module's screens installer registers them, over the application layer's real handlers.
    /// </summary>
    public sealed class StaticScreensTests : IDisposable
    {

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public StaticScreensTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> The static tests' screens of the first lane and conveyor at As Found, as the static test workflow shows them. </summary>
        private void RegisterScreens()
        {
            var hook = new WorkflowStateHook();
            hook.SetState(new ProgressScreenSubWorkflowState("C-42", "AsFound", null, 1, 1));
            T Unused<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Unused());
            _host.Container.Register(
                Component.For<IWorkflowStateHook>().Instance(hook).Named("static-tests-state").IsDefault(),
                Component.For<IWizardViewModel>().ImplementedBy<StaticEccentricityViewModel>().Named("STATIC-ECCENTRICITY").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticEccentricityTestResultsViewModel>().Named("STATIC-ECCENTRICITY-TEST-RESULTS").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticEccentricityTestExecutionViewModel>().Named("STATIC-ECCENTRICITY-TEST-EXECUTION").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticEccentricityTestSetupViewModel>().Named("STATIC-ECCENTRICITY-TEST-SETUP").LifestyleTransient(),
                Component.For<StaticEccentricityTestIndicationViewModel>().LifestyleTransient(),
                Component.For<StaticEccentricityTestLoadViewModel>().LifestyleTransient(),
                Component.For<IWizardViewModel, StaticErrorOfIndicationViewModel>().ImplementedBy<StaticErrorOfIndicationViewModel>().Named("STATIC-ERROR-OF-INDICATIONS").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticErrorOfIndicationSetupViewModel>().Named("STATIC-ERROR-OF-INDICATIONS-TEST-SETUP").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticErrorOfIndicationResultsViewModel>().Named("STATIC-ERROR-OF-INDICATIONS-TEST-RESULT").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticErrorOfIndicationExecutionViewModel>().Named("STATIC-ERROR-OF-INDICATIONS-TEST-EXECUTION").LifestyleTransient(),
                Component.For<StaticEOIIndicationViewModel>().LifestyleTransient(),
                Component.For<StaticEOITestLoadViewModel>().LifestyleTransient(),
                Component.For<IWizardViewModel>().ImplementedBy<StaticRepeatabilityViewModel>().Named("STATIC-REPATABILITY").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticRepeatabilityTestSetupViewModel>().Named("REPEATABILITY-TEST-SETUP").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticRepeatabilityTestResultsViewModel>().Named("REPEATABILITY-TEST-RESULT").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<StaticRepeatabilityTestExecutionViewModel>().Named("REPEATABILITY-TEST-EXECUTION").LifestyleTransient(),
                Component.For<StaticRepeatabilityIndicationViewModel>().LifestyleTransient(),
                Component.For<StaticRepeatabilityTestLoadViewModel>().LifestyleTransient(),
                Component.For<IIndicationViewModelFactory>().AsFactory(),
                Component.For<IAwiccTestLoadViewModelFactory>().AsFactory(),
                Component.For<StaticEccentricityTranslations>(), Component.For<StaticEccentricityTestLoadValidationTranslations>(),
                Component.For<StaticEccentricityIndicationValidationTranslations>(), Component.For<StaticErrorOfIndicationTranslations>(),
                Component.For<StaticRepeatabilityTranslations>(), Component.For<CommonValidationTranslations>(), Component.For<MasterTranslations>(),
                Component.For<NorreRo.AWICC.Screens.CommonElements.TestLoad.AwiccTestLoadValidationTranslations>(),
                Component.For<IHeaderModel>().Instance(Unused<IHeaderModel>()),
                Component.For<IDialogService>().Instance(Unused<IDialogService>()),
                Component.For<IDirectConnectionService>().Instance(Unused<IDirectConnectionService>()),
                Component.For<IVisualizationService>().Instance(Unused<IVisualizationService>()),
                Component.For<IAuditabilityDialogFactory>().Instance(Unused<IAuditabilityDialogFactory>()),
                Component.For<ITestLoadLookupDialogService>().Instance(Unused<ITestLoadLookupDialogService>()),
                Component.For<ITestLoadLookupWorkspaceFactory>().Instance(Unused<ITestLoadLookupWorkspaceFactory>()));
        }

        /// <summary> An F1 weight set of 4.1 kg (as the weight set screen selects it: the primary set). </summary>
        private static readonly decimal[] Set = { 2000m, 1000m, 500m, 200m, 200m, 100m, 50m, 20m, 10m, 10m, 5m, 2m, 2m, 1m };

        private static readonly AutomaticWeighing.Range Range600 = new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m };

        private static readonly AutomaticWeighing.Range[] Ranges3000 =
        {
            new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m }
        };

        /// <summary>
        /// Device 42 as a user's registry gives it, a new certificate with legal verification to OIML in service and the
        /// weight set selected; the static tests' screens of lane 1, conveyor 1 at As Found.
        /// </summary>
        private bool _unitsUnknown;

        private async Task NewCertificate(decimal[] set, params AutomaticWeighing.Range[] ranges)
        {
            _first.RegistryDevice(ranges);
            Directory.CreateDirectory(Path.Combine(_first.Root, "LookupFiles"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), Path.Combine(_first.Root, "LookupFiles", "TestLoadSeries.xml"));
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            Assert.True((await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false),
                new TolerancesToApplyDto(false, false, false, true, false, false), false))).IsSuccess);
            AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", Class = WeightSetClass.F1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric, IsPrimary = true,
                Items = set.Select((nominal, i) => new WeightSetItemDto
                {
                    WeightId = WeightId.Create("WS-1", nominal, i + 1).Value, NominalInGrams = nominal, NominalInUoM = nominal, NominalUnitOfMeasure = MassUnitOfMeasure.Gram,
                    ToleranceInGrams = nominal / 200000m, ToleranceInUoM = nominal / 200m, ToleranceUnitOfMeasure = _unitsUnknown ? default : MassUnitOfMeasure.Milligram,
                    UncertaintyInGrams = nominal / 600000m, UncertaintyInUoM = nominal / 600m, UncertaintyUnitOfMeasure = _unitsUnknown ? default : MassUnitOfMeasure.Milligram
                }).ToArray()
            } } } }));
            RegisterScreens();
        }

        /// <summary> Suspends the certificate and resumes it in a new process of the program (a new container over the same folder). </summary>
        private async Task Resume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            RegisterScreens();
        }

        private async Task<TScreen> Open<TScreen>(string name, int range = 0) where TScreen : IWizardViewModel
        {
            var screen = (TScreen)_host.Container.Resolve<IWizardViewModel>(name);
            if (screen is StaticRepeatabilityViewModel repeatability)
                repeatability.RangeNo = range;
            await screen.Initialize(CancellationToken.None);
            return screen;
        }

        /// <summary> Waits for what the screen's change handlers (async void, as the view raises them) send. </summary>
        private static async Task Until(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++)
                await Task.Delay(50);
            Assert.True(done());
        }

        /// <summary>
        /// Enters readings on the rows and confirms each, as the technician does (what the row's confirm command runs:
        /// the command itself needs WPF's command manager).
        /// </summary>
        private static async Task Read(IEnumerable<IndicationViewModel> rows, params decimal[] readings)
        {
            foreach (var (row, reading) in rows.OrderBy(r => r.Position).Zip(readings))
            {
                row.Indication.Value = reading;
                await (Task)typeof(IndicationViewModel).GetMethod("Confirm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(row, new object[] { reading });
            }
        }

        private static string Weights(TestLoadDto load) => string.Join(" ", load.UsedWeights.Select(w => w.Nominal.ToString("0.###")));

        /// <summary>
        /// 600 g, e 0.1 g: the screen opens on the suggested third of the capacity (200 g, MPE 0.2 g) made of the 200 g
        /// weight, its readings open; 200.3 g is 0.3 g off the load, above the MPE: failed. Restarted, the load set to
        /// 300 g (3000 e, in service 3 x 0.1 g = 0.3 g, shown in the setup), readings within 0.1 g of it pass; the test
        /// completes and reads back on the reopened screen after a resume.
        /// </summary>
        [Fact]
        public async Task The_eccentricity_screen_weighs_the_suggested_load_judges_restarts_completes_and_reads_back_after_resume()
        {
            await NewCertificate(Set, Range600);
            var screen = await Open<StaticEccentricityViewModel>("STATIC-ECCENTRICITY");
            Assert.Equal((200m, "200", 0.2m, true), (screen.TestSetup.TestLoadViewModel.Load.Value, Weights(screen.TestSetup.TestLoadViewModel.TestLoad),
                screen.TestSetup.Mpe.Value, screen.TestExecution.IndicationsEnabled.Value));
            await Read(screen.TestExecution.Indications.Value, 200.0m, 200.1m, 199.9m, 200.3m, 200.0m);
            Assert.Equal((TestResult.Failed, TestResult.Failed), (screen.TestExecution.Indications.Value.Single(r => r.Position == 4).Result.Value, screen.TestResults.Result.Value));

            await screen.Restart(ValueChangeReason.UserInput, CancellationToken.None);
            Assert.DoesNotContain(screen.TestExecution.Indications.Value, r => r.IsConfirmed.Value);
            screen.TestSetup.TestLoadViewModel.Load.Value = 300m;
            await Until(() => screen.TestExecution.Indications.Value.All(r => r.Indication.Value == 300m));
            Assert.Equal((0.3m, "200 100"), (screen.TestSetup.Mpe.Value, Weights(screen.TestSetup.TestLoadViewModel.TestLoad)));
            await Read(screen.TestExecution.Indications.Value, 300.0m, 300.1m, 299.9m, 300.1m, 300.0m);
            Assert.Equal((0.1m, TestResult.Passed), (screen.TestResults.MaximumDeviation.Value, screen.TestResults.Result.Value));
            Assert.True(await screen.Save(CancellationToken.None));

            await Resume();
            var back = await Open<StaticEccentricityViewModel>("STATIC-ECCENTRICITY");
            Assert.Equal((300m, "200 100", 0.3m, TestResult.Passed), (back.TestSetup.TestLoadViewModel.Load.Value, Weights(back.TestSetup.TestLoadViewModel.TestLoad),
                back.TestSetup.Mpe.Value, back.TestResults.Result.Value));
            Assert.Equal(new decimal?[] { 300.0m, 300.1m, 299.9m, 300.1m, 300.0m }, back.TestExecution.Indications.Value.OrderBy(r => r.Position).Select(r => r.Indication.Value));
        }

        /// <summary>
        /// Picking the fifth eccentricity reading while none is confirmed locks the three readings before the two it
        /// leaves open (the lock read past the confirmed readings and threw).
        /// </summary>
        [Fact]
        public async Task Picking_an_eccentricity_reading_past_the_confirmed_ones_locks_the_readings_before_it()
        {
            await NewCertificate(Set, Range600);
            var screen = await Open<StaticEccentricityViewModel>("STATIC-ECCENTRICITY");

            await screen.SelectedPositionChanged(5, CancellationToken.None);
            Assert.Equal(new[] { false, false, false, true, true },
                screen.TestExecution.Indications.Value.OrderBy(r => r.Position).Select(r => r.IsEnabled.Value));
        }

        /// <summary>
        /// 600 g, e 0.1 g: five points made of the weights (0, 150, 300, 450, 600 g; in service 1, 2, 3, 3, 3 e); 300.4 g is
        /// 0.4 g off its load, above 0.3 g: failed. Resumed with three readings confirmed, the reopened screen keeps them
        /// (it no longer sends its loads back over them, which set them to the loads); the rest taken, the test completes
        /// as failed.
        /// </summary>
        [Fact]
        public async Task The_error_of_indication_screen_keeps_its_confirmed_readings_when_reopened_after_resume_and_completes()
        {
            await NewCertificate(Set, Range600);
            var screen = await Open<StaticErrorOfIndicationViewModel>("STATIC-ERROR-OF-INDICATIONS");
            Assert.Equal(new[] { "0:", "150:100 50", "300:200 100", "450:200 200 50", "600:500 100" },
                screen.TestSetup.TestLoadList.Value.Select(l => $"{l.Load.Value:0.###}:{Weights(l.TestLoad)}"));
            await Read(screen.TestExecution.Indications.Value.Take(3), 0.0m, 149.9m, 300.4m);

            await Resume();
            var back = await Open<StaticErrorOfIndicationViewModel>("STATIC-ERROR-OF-INDICATIONS");
            var rows = back.TestExecution.Indications.Value.OrderBy(r => r.Position).ToList();
            Assert.Equal(new decimal?[] { 0.0m, 149.9m, 300.4m }, rows.Take(3).Select(r => r.Indication.Value));
            Assert.Equal(new decimal?[] { 0.1m, 0.2m, 0.3m, 0.3m, 0.3m }, rows.Select(r => r.MPE.Value));
            await Read(rows.Skip(3), 450.1m, 599.9m);
            Assert.Equal(new[] { TestResult.Passed, TestResult.Passed, TestResult.Failed, TestResult.Passed, TestResult.Passed }, rows.Select(r => r.Result.Value));
            Assert.True(await back.Save(CancellationToken.None));
            Assert.Equal(TestResult.Failed, back.TestResults.Result.Value);
        }

        /// <summary>
        /// 600 g: the error of indication loads built again from a test whose loads carry no weight list (which the setup takes
        /// as a load with no weights, and fills) are made of the weights as when the screen opened (copying the missing list
        /// threw).
        /// </summary>
        [Fact]
        public async Task Error_of_indication_loads_without_a_weight_list_are_built_again_with_their_weights_filled()
        {
            await NewCertificate(Set, Range600);
            var screen = await Open<StaticErrorOfIndicationViewModel>("STATIC-ERROR-OF-INDICATIONS");
            var test = await _host.Mediator.Send(new GetSEOITestQuery(new PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.StaticTestProgressStateDto("AsFound", 1, 1)));
            foreach (var load in test.Value.Setup.TestLoadList)
                load.WeightIds = null;

            await screen.TestSetup.RestartTestPoints(test.Value, CancellationToken.None);
            Assert.Equal(new[] { "0:", "150:100 50", "300:200 100", "450:200 200 50", "600:500 100" },
                screen.TestSetup.TestLoadList.Value.Select(l => $"{l.Load.Value:0.###}:{Weights(l.TestLoad)}"));
        }

        /// <summary> 3000 g, two ranges, no e (as the registry leaves it): the screen opens on its five loads, none with an MPE (it divided by an e of 0). </summary>
        [Fact]
        public async Task The_error_of_indication_screen_opens_for_a_device_without_e_with_no_mpe()
        {
            await NewCertificate(Set, Ranges3000);
            var screen = await Open<StaticErrorOfIndicationViewModel>("STATIC-ERROR-OF-INDICATIONS");
            Assert.Equal(new[] { "0:", "750:500 200 50", "1500:1000 500", "2200:2000 200", "3000:2000 1000" },
                screen.TestSetup.TestLoadList.Value.Select(l => $"{l.Load.Value:0.###}:{Weights(l.TestLoad)}"));
            Assert.All(screen.TestExecution.Indications.Value, r => Assert.Null(r.MPE.Value));
        }

        /// <summary>
        /// With a 2.1 kg set the 2200 and 3000 g points are not made of weights: their loads stay open to change (the
        /// screen's state was left unevaluated, every load and reading locked), the readings shut until they are.
        /// </summary>
        [Fact]
        public async Task Error_of_indication_loads_not_made_of_the_weights_stay_open_to_change()
        {
            await NewCertificate(Set.Skip(1).ToArray(), Ranges3000);
            var screen = await Open<StaticErrorOfIndicationViewModel>("STATIC-ERROR-OF-INDICATIONS");
            Assert.Equal(new[] { true, true, true, false, false }, screen.TestSetup.TestLoadList.Value.Select(l => l.IsValid));
            Assert.All(screen.TestSetup.TestLoadList.Value, l => Assert.False(l.IsReadonly));
            Assert.False(screen.TestExecution.IsEnabled.Value);
        }

        /// <summary>
        /// 600 g, e 0.1 g: the load set to 300 g (MPE 0.3 g), five readings taken; resumed, the reopened screen keeps them
        /// (it no longer sends its load back over them, which set them to the load), the other five are taken. Range 0.2 g
        /// within 0.3 g: passed; s of the ten readings 0.0876 g, one place finer than the readings: 0.09 g.
        /// </summary>
        [Fact]
        public async Task The_repeatability_screen_keeps_its_confirmed_readings_when_reopened_after_resume_and_completes()
        {
            await NewCertificate(Set, Range600);
            var screen = await Open<StaticRepeatabilityViewModel>("STATIC-REPATABILITY", 1);
            screen.TestSetup.TestLoadViewModel.Load.Value = 300m;
            await Until(() => screen.TestSetup.Mpe.Value == 0.3m);
            await Read(screen.TestExecution.Indications.Value, 300.1m, 299.9m, 300.0m, 300.1m, 299.9m);

            await Resume();
            var back = await Open<StaticRepeatabilityViewModel>("STATIC-REPATABILITY", 1);
            Assert.Equal(new decimal?[] { 300.1m, 299.9m, 300.0m, 300.1m, 299.9m }, back.TestExecution.Indications.Value.OrderBy(r => r.Position).Take(5).Select(r => r.Indication.Value));
            await Read(back.TestExecution.Indications.Value.Skip(5), 300.0m, 300.1m, 299.9m, 300.0m, 300.1m);
            Assert.Equal((0.2m, 0.09m, TestResult.Passed), (back.TestResults.Range.Value, back.TestResults.StandardDeviation.Value, back.TestResults.Result.Value));
            Assert.True(await back.Save(CancellationToken.None));
        }

        /// <summary> A load above the range's capacity is refused and the load stays open to change (the screen locked it), the readings shut until it is. </summary>
        [Fact]
        public async Task A_refused_repeatability_load_stays_open_to_change()
        {
            await NewCertificate(Set, Range600);
            var screen = await Open<StaticRepeatabilityViewModel>("STATIC-REPATABILITY", 1);
            screen.TestSetup.TestLoadViewModel.Load.Value = 700m;
            await Until(() => !screen.TestExecution.IndicationsEnabled.Value);
            Assert.False(screen.TestSetup.TestLoadViewModel.IsReadonly);
            screen.TestSetup.TestLoadViewModel.Load.Value = 300m;
            await Until(() => screen.TestExecution.IndicationsEnabled.Value);
        }

        /// <summary> Weights whose tolerance and uncertainty units the registry leaves unknown still make the load (their read-back threw). </summary>
        [Fact]
        public async Task Weights_with_unknown_tolerance_and_uncertainty_units_make_the_repeatability_load()
        {
            _unitsUnknown = true;
            await NewCertificate(Set, Range600);
            var screen = await Open<StaticRepeatabilityViewModel>("STATIC-REPATABILITY", 1);
            screen.TestSetup.TestLoadViewModel.Load.Value = 300m;
            await Until(() => screen.TestExecution.IndicationsEnabled.Value);
        }
    }
}
