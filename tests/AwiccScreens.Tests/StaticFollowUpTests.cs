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
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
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
    /// Follow-ups of the static screens' walks: a reading above the maximum capacity, loads not made of the
    /// weights and refused loads on the static eccentricity screen, and the dynamic repeatability test that was not created.
    /// </summary>
    public sealed class StaticFollowUpTests : IDisposable
    {

        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        private static readonly decimal[] Set = { 2000m, 1000m, 500m, 200m, 200m, 100m, 50m, 20m, 10m, 10m, 5m, 2m, 2m, 1m };

        /// <summary> The static eccentricity and error-of-indication screens of lane 1, conveyor 1 at As Found (as StaticScreensTests registers them). </summary>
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
                Component.For<IIndicationViewModelFactory>().AsFactory(),
                Component.For<IAwiccTestLoadViewModelFactory>().AsFactory(),
                Component.For<StaticEccentricityTranslations>(), Component.For<StaticEccentricityTestLoadValidationTranslations>(),
                Component.For<StaticEccentricityIndicationValidationTranslations>(), Component.For<StaticErrorOfIndicationTranslations>(),
                Component.For<CommonValidationTranslations>(), Component.For<MasterTranslations>(),
                Component.For<NorreRo.AWICC.Screens.CommonElements.TestLoad.AwiccTestLoadValidationTranslations>(),
                Component.For<IHeaderModel>().Instance(Unused<IHeaderModel>()),
                Component.For<IDialogService>().Instance(Unused<IDialogService>()),
                Component.For<IDirectConnectionService>().Instance(Unused<IDirectConnectionService>()),
                Component.For<IVisualizationService>().Instance(Unused<IVisualizationService>()),
                Component.For<IAuditabilityDialogFactory>().Instance(Unused<IAuditabilityDialogFactory>()),
                Component.For<ITestLoadLookupDialogService>().Instance(Unused<ITestLoadLookupDialogService>()),
                Component.For<ITestLoadLookupWorkspaceFactory>().Instance(Unused<ITestLoadLookupWorkspaceFactory>()));
        }

        /// <summary> Device 42 of 600 g, e 0.1 g, a new certificate with legal verification to OIML in service and the weight set given selected. </summary>
        private async Task NewCertificate(decimal[] set)
        {
            _host.RegistryDevice(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            Directory.CreateDirectory(Path.Combine(_host.Root, "LookupFiles"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), Path.Combine(_host.Root, "LookupFiles", "TestLoadSeries.xml"));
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
                    ToleranceInGrams = nominal / 200000m, ToleranceInUoM = nominal / 200m, ToleranceUnitOfMeasure = MassUnitOfMeasure.Milligram,
                    UncertaintyInGrams = nominal / 600000m, UncertaintyInUoM = nominal / 600m, UncertaintyUnitOfMeasure = MassUnitOfMeasure.Milligram
                }).ToArray()
            } } } }));
            RegisterScreens();
        }

        private async Task<TScreen> Open<TScreen>(string name) where TScreen : IWizardViewModel
        {
            var screen = (TScreen)_host.Container.Resolve<IWizardViewModel>(name);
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

        /// <summary> Enters and confirms readings on the rows, as the row's confirm command does. </summary>
        private static async Task Read(IEnumerable<IndicationViewModel> rows, params decimal[] readings)
        {
            foreach (var (row, reading) in rows.OrderBy(r => r.Position).Zip(readings))
            {
                row.Indication.Value = reading;
                await (Task)typeof(IndicationViewModel).GetMethod("Confirm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(row, new object[] { reading });
            }
        }

        /// <summary>
        /// 600.1 g at the 600 g point of error of indication, and on the eccentricity screen's 600 g load, is above the
        /// device's capacity: an alert, shown, that no longer refuses completion (both tests pass within 0.3 g).
        /// </summary>
        [Fact]
        public async Task A_reading_above_the_maximum_capacity_completes_the_static_tests()
        {
            await NewCertificate(Set);
            var eoi = await Open<StaticErrorOfIndicationViewModel>("STATIC-ERROR-OF-INDICATIONS");
            await Read(eoi.TestExecution.Indications.Value, 0.0m, 150.1m, 299.9m, 450.0m, 600.1m);
            Assert.True(await eoi.Save(CancellationToken.None));
            Assert.Equal(TestResult.Passed, eoi.TestResults.Result.Value);

            var eccentricity = await Open<StaticEccentricityViewModel>("STATIC-ECCENTRICITY");
            eccentricity.TestSetup.TestLoadViewModel.Load.Value = 600m;
            await Until(() => eccentricity.TestExecution.Indications.Value.All(r => r.Indication.Value == 600m));
            await Read(eccentricity.TestExecution.Indications.Value, 600.0m, 600.1m, 599.9m, 600.1m, 600.0m);
            Assert.True(await eccentricity.Save(CancellationToken.None));
            Assert.Equal(TestResult.Passed, eccentricity.TestResults.Result.Value);
        }

        /// <summary>
        /// Without 200 g and 100 g weights the suggested 200 g eccentricity load is not made of the weights: the load
        /// stays open to change (every entry was locked) and the readings shut until a load of the weights (500 g) is set.
        /// </summary>
        [Fact]
        public async Task An_eccentricity_load_not_made_of_the_weights_stays_open_to_change()
        {
            await NewCertificate(new[] { 500m, 50m });
            var screen = await Open<StaticEccentricityViewModel>("STATIC-ECCENTRICITY");
            Assert.False(screen.TestSetup.TestLoadViewModel.IsReadonly);
            Assert.False(screen.TestExecution.IndicationsEnabled.Value);
            screen.TestSetup.TestLoadViewModel.Load.Value = 500m;
            await Until(() => screen.TestExecution.IndicationsEnabled.Value);
        }

        /// <summary>
        /// A refused eccentricity load (the set command's errors, registered on the load as the screen registers them);
        /// the next edit, 300 g, is sent and weighed of the weights (it was dropped, read against the earlier failure).
        /// </summary>
        [Fact]
        public async Task The_first_load_after_a_refused_one_is_sent()
        {
            await NewCertificate(Set);
            var screen = await Open<StaticEccentricityViewModel>("STATIC-ECCENTRICITY");
            screen.TestSetup.TestLoadViewModel.RegisterValidatedResult(ValidationStateBuilder.Zero().AppendError(ValidationError.Create("TestLoad", null, "refused")));
            Assert.False(screen.TestSetup.TestLoadViewModel.Load.IsValid);
            screen.TestSetup.TestLoadViewModel.Load.Value = 300m;
            await Until(() => screen.TestExecution.Indications.Value.All(r => r.Indication.Value == 300m));
            Assert.True(screen.TestSetup.TestLoadViewModel.Load.IsValid);
        }

        /// <summary> A dynamic repeatability test that was never created (no tolerance found) is asked for: a failure, not a throw. </summary>
        [Fact]
        public async Task A_dynamic_repeatability_test_that_does_not_exist_answers_a_failure()
        {
            await NewCertificate(Set);
            Assert.True((await _host.Mediator.Send(new GetDynamicRepeatabilityQuery("A-1", 1, 1, "AsFound"))).IsFailure);
        }
    }
}
