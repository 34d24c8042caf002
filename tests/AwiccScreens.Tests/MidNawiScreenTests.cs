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
using MediatR.Pipeline;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Screens.CommonElements.TestLoad;
using NorreRo.AWICC.Screens.MID;
using NorreRo.AWICC.Screens.MID.ViewModel;
using NorreRo.AWICC.Screens.MethodSelection;
using NorreRo.AWICC.Screens.MethodSelection.ViewModel;
using NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest;
using NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel;
using NorreRo.AWICC.Screens.NAWIControlInstrument.Setup;
using NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel;
using NorreRo.CommonUi;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptions;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentPreTest;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.AddOrUpdateNAWISetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Queries.GetPerformanceVerificationExists;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using MassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The MID step and the NAWI control instrument steps (setup, pre-test), registered by name as the module's screens
    /// installer registers them, over the application layer's real handlers, for new devices of the registry.
    /// </summary>
    public sealed class MidNawiScreenTests : IDisposable
    {
        /// <summary> The wizard header and the dialogs: a question is counted and answered yes. </summary>
        private sealed class Answers : IInterceptor
        {
            public int Asked;
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.ReturnType == typeof(bool) ? ++Asked > 0 :
                invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void) ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        /// <summary> Counts the requests of one kind the program sends. </summary>
        private sealed class Sent<TRequest> : IRequestPreProcessor<TRequest>
        {
            public int Count;
            public Task Process(TRequest request, CancellationToken cancellationToken) => Task.FromResult(Interlocked.Increment(ref Count));
        }

        /// <summary> Holds the requests of one kind until released, as an answer that takes its time. </summary>
        private sealed class Held<TRequest> : IRequestPreProcessor<TRequest>
        {
            public readonly TaskCompletionSource Release = new TaskCompletionSource();
            public Task Process(TRequest request, CancellationToken cancellationToken) => Release.Task;
        }

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;
        private readonly Answers _dialogs = new Answers();

        public MidNawiScreenTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> Device 42 as a user's registry gives it (manufacturer and asset number left empty), new certificate created. </summary>
        private async Task NewCertificate(params AutomaticWeighing.Range[] ranges)
        {
            _first.RegistryDevice(ranges);
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
        }

        /// <summary> What the dynamic test load screen stores before these steps: one article of 125 g gross on conveyor 1. </summary>
        private async Task AddArticle()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = "A-1", TestLoadId = "A-1", NominalNetWeight = 100m, NominalTareWeight = 25m, NominalGrossweight = 125m, Speed = 30m, TargetThroughput = 60m,
                    Length = 100m, Width = 50m, Height = 40m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            }));
        }

        /// <summary>
        /// The steps before the control instrument's pre-test: readings through a control instrument other than the AWI,
        /// an F1 weight set of 100 g, 20 g and 10 g, the article, and the setup screen's control instrument (a 300 g
        /// balance, d = e = 0.1 g); the program's folder holds the shipped test load series.
        /// </summary>
        private async Task StoredControlInstrument(params AutomaticWeighing.Range[] ranges)
        {
            await NewCertificate(ranges);
            AwiccHost.Ok(await _host.Mediator.Send(new SetTestMethodsCommand(new TestMethodsDto("LMDC", true, 1, 1))));
            AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", Class = WeightSetClass.F1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric, IsPrimary = true,
                Items = new[] { 100m, 20m, 10m }.Select((nominal, i) => new WeightSetItemDto
                {
                    WeightId = WeightId.Create("WS-1", nominal, i + 1).Value, NominalInGrams = nominal, NominalInUoM = nominal, NominalUnitOfMeasure = MassUnitOfMeasure.Gram,
                    ToleranceInGrams = nominal / 200000m, ToleranceInUoM = nominal / 200m, ToleranceUnitOfMeasure = MassUnitOfMeasure.Milligram,
                    UncertaintyInGrams = nominal / 600000m, UncertaintyInUoM = nominal / 600m, UncertaintyUnitOfMeasure = MassUnitOfMeasure.Milligram
                }).ToArray()
            } } } }));
            await AddArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new CreateNAWISetupFromSpecDataCommand()));
            var setup = (await _host.Mediator.Send(new GetNAWIControlInstrumentSetupQuery())).Value;
            setup.Device = new NAWIControlInstrumentSetupDeviceDto { SerialNumber = "N-1", Manufacturer = "Acme", Model = "B2", TerminalManufacturer = "Acme", TerminalModel = "T1" };
            setup.WeighingConfiguration = setup.WeighingConfiguration with
            {
                InstrumentType = "SingleRange", UnitOfMeasure = "Gram", Ranges = new[] { new RangeDto { Number = 1, Capacity = 300m, D = 0.1m, E = 0.1m } }
            };
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateNAWISetupCommand(setup)));
            Directory.CreateDirectory(Path.Combine(_first.Root, "LookupFiles"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), Path.Combine(_first.Root, "LookupFiles", "TestLoadSeries.xml"));
        }

        /// <summary> The certificate suspended, then resumed by a new process over the same folder. </summary>
        private async Task SuspendAndResume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
        }

        /// <summary> The MID screen as the workflow resolves it, its sections by name as the screens installer registers them. </summary>
        private MIDViewModel MidScreen()
        {
            var proxies = new ProxyGenerator();
            _host.Container.Register(
                Component.For<IMIDViewModelFactory>().AsFactory(),
                Component.For<MIDTestItemViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDConformityViewModel>().Named("MID-CONFORMITY").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDSoftwareViewModel>().Named("MID-SOFTWARE").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDTestsViewModel>().Named("MID-TESTS").LifestyleTransient(),
                Component.For<IWizardViewModel>().ImplementedBy<MIDViewModel>().Named("MID").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<MIDVerificationsViewModel>().Named("MID-VERIFICATIONS").LifestyleTransient(),
                Component.For<MIDTranslations>(),
                Component.For<IHeaderModel>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IHeaderModel>(_dialogs)));
            return (MIDViewModel)_host.Container.Resolve<IWizardViewModel>("MID");
        }

        /// <summary> The NAWI control instrument's screens as the workflow resolves them, their elements by name as the screens installer registers them. </summary>
        private TScreen NawiScreen<TScreen>(string name) where TScreen : IWizardViewModel
        {
            var proxies = new ProxyGenerator();
            if (!_host.Container.Kernel.HasComponent(name))
                _host.Container.Register(
                    Component.For<INAWIControlInstrumentPreTestRestartFactory>().AsFactory(),
                    Component.For<INAWIControlInstrumentRangeDefinitionViewModelFactory>().AsFactory(),
                    Component.For<INAWIIndicationPreTestViewModelFactory>().AsFactory(),
                    Component.For<NAWIRestartDialogViewModel>().LifestyleTransient(),
                    Component.For<NAWIControlInstrumentRangeDefinitionViewModel>().LifestyleTransient(),
                    Component.For<NAWIControlInstrumentPreTestIndicationViewModel>().LifestyleTransient(),
                    Component.For<IWizardViewModel>().ImplementedBy<NAWIControlInstrumentPreTestViewModel>().LifestyleTransient().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST"),
                    Component.For<IWizardViewModel>().ImplementedBy<NAWIControlInstrumentSetupViewModel>().LifestyleTransient().Named("NAWI-CONTROL-INSTRUMENT-TEST-SETUP"),
                    Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentPreTestSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST-SETUP").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentPreTestExecutionViewModel>().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST-EXECUTION").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentPreTestResultsViewModel>().Named("NAWI-CONTROL-INSTRUMENT-PRE-TEST-RESULTS").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentDeviceSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-DEVICE-SETUP").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentWeighingSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-WWIGHING-SETUP").LifestyleTransient(),
                    Component.For<IScreenElement>().ImplementedBy<NAWIControlInstrumentDisplayModeSetupViewModel>().Named("NAWI-CONTROL-INSTRUMENT-DISPLAY-MODE-SETUP").LifestyleTransient(),
                    Component.For<NAWIControlInstrumentSetupTranslations>(), Component.For<NAWIControlInstrumentPreTestTranslations>(), Component.For<MasterTranslations>(),
                    Component.For<NAWITestLoadViewModel>().LifestyleTransient(), Component.For<AwiccTestLoadValidationTranslations>(),
                    Component.For<IDialogService>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IDialogService>(_dialogs)),
                    Component.For<IVisualizationService>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IVisualizationService>(_dialogs)),
                    // The workflow's state (the engine's lives in the running workflow's scope), unused here.
                    Component.For<IWorkflowStateHook>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IWorkflowStateHook>(_dialogs)).IsDefault(),
                    // The weights lookup dialog (a WPF overlay), unused here.
                    Component.For<ITestLoadLookupDialogService>().Instance(proxies.CreateInterfaceProxyWithoutTarget<ITestLoadLookupDialogService>(_dialogs)),
                    Component.For<ITestLoadLookupWorkspaceFactory>().Instance(proxies.CreateInterfaceProxyWithoutTarget<ITestLoadLookupWorkspaceFactory>(_dialogs)),
                    Component.For<IAuditabilityDialogFactory>().AsFactory())
                    .InstallTestLoadElement();
            return (TScreen)_host.Container.Resolve<IWizardViewModel>(name);
        }

        /// <summary> The indication's Confirm button (its command needs WPF's command manager). </summary>
        private static Task Confirm(NAWIControlInstrumentPreTestIndicationViewModel indication, decimal reading) =>
            (Task)typeof(NAWIControlInstrumentPreTestIndicationViewModel).GetMethod("Confirm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(indication, new object[] { reading });

        /// <summary>
        /// A 600 g checkweigher (d = e = 0.1 g) under legal verification with MID: the user fills the MID screen (tare
        /// 55.3 g, weights, the temperature limit, a check, a software version) and leaves the year and the other optional
        /// fields empty; Next stores it, and the screen of the certificate resumed in a new process shows the same (it threw
        /// on an empty choice, saved its defaults over the stored options as it opened, and read empty numbers back as 0).
        /// </summary>
        [Fact]
        public async Task The_MID_screen_is_filled_accepted_and_comes_back_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false), new TolerancesToApplyDto(false, true, false, false, false, false), true)));
            await AddArticle();
            var screen = MidScreen();
            await screen.Initialize(CancellationToken.None);
            var conformity = screen.MIDConformityViewModel;
            conformity.MinimumWeight.Value = 2m;
            conformity.MaximumWeight.Value = 600m;
            conformity.TareValue.Value = 55.3m;
            conformity.TemperatureLimit.Value = conformity.TemperatureLimits.Last();
            screen.MIDVerificationsViewModel.InstrumentSealed.Value = true;
            screen.MIDSoftwareViewModel.SortwareVersionLoadcell.Value = "1.2";
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();

            await SuspendAndResume();
            screen = MidScreen();
            await screen.Initialize(CancellationToken.None);
            conformity = screen.MIDConformityViewModel;
            Assert.Equal((2m, 600m, 55.3m, "-10 / +40"), (conformity.MinimumWeight.Value, conformity.MaximumWeight.Value, conformity.TareValue.Value, (string)conformity.TemperatureLimit.Value));
            Assert.Equal((null, null, null, null), (conformity.YearOfManufacture.Value, conformity.MinWeighingCell.Value, conformity.ApprovalNumber.Value, conformity.PowerSupply.Value));
            Assert.Equal(("Right", true), ((string)screen.MIDVerificationsViewModel.OverloadTest.Value, screen.MIDVerificationsViewModel.InstrumentSealed.Value));
            Assert.Equal("1.2", screen.MIDSoftwareViewModel.SortwareVersionLoadcell.Value);
            Assert.True(screen.IsValid);
        }

        /// <summary>
        /// The MID screen filled and saved as it is edited, then given a tare of 700 g on a 600 g checkweigher: Next stays
        /// on the screen (the failed edit left the screen marked as saved, so Next took the step with the tare unsaved).
        /// </summary>
        [Fact]
        public async Task A_MID_edit_failing_after_a_saved_one_keeps_Next_on_the_screen()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false), new TolerancesToApplyDto(false, true, false, false, false, false), true)));
            await AddArticle();
            var screen = MidScreen();
            await screen.Initialize(CancellationToken.None);
            screen.MIDConformityViewModel.TareValue.Value = 55.3m;
            screen.MIDVerificationsViewModel.InstrumentSealed.Value = true;
            // The next entry once both changes are stored (the screen's handler saves them in the background).
            for (var i = 0; i < 100 && (await _host.Mediator.Send(new GetMIDOptionsQuery())).Value is not { Conformity.TareValue: 55.3m, Verifications.InstrumentSealed: true }; i++)
                await Task.Delay(50);
            Assert.True(screen.IsValid);

            screen.MIDConformityViewModel.TareValue.Value = 700m;

            Assert.False(await screen.Save(CancellationToken.None));
        }

        /// <summary>
        /// The services to perform, reloaded as the method selection's MID change reloads them: ticking preventive
        /// maintenance then sends its command once (the reload subscribed the handlers again, so it went twice and the
        /// "abandon recorded data" dialog could show twice).
        /// </summary>
        [Fact]
        public async Task The_services_reloaded_after_a_MID_change_send_a_service_change_once()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            var sent = new Sent<SetAdditionalServicesCommand>();
            _host.Container.Register(
                Component.For<IRequestPreProcessor<SetAdditionalServicesCommand>>().Instance(sent),
                Component.For<IScreenElement>().ImplementedBy<ServicesToPerformViewModel>().Named("METHOD-SELECTION-SERVICES-TO-PERFORM").LifestyleTransient(),
                Component.For<MethodSelectionTranslations>(), Component.For<MethodSelectionValidationsTranslations>(), Component.For<CommonTranslations>(),
                Component.For<IDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDialogService>(_dialogs)));
            var services = (ServicesToPerformViewModel)_host.Container.Resolve<IScreenElement>("METHOD-SELECTION-SERVICES-TO-PERFORM");
            await services.Initialize(CancellationToken.None);
            await services.Initialize(CancellationToken.None);

            services.PreventiveMaintenance.Value = true;

            Assert.Equal(1, sent.Count);
        }

        /// <summary>
        /// Performance verification ticked, then unticked while the program still asks whether verification data is
        /// recorded: the tick stays until the answer is in, and the untick is made then (it went through at once, so the
        /// question that guards recorded data came too late to keep the tick).
        /// </summary>
        [Fact]
        public async Task An_untick_made_before_the_recorded_data_answer_is_made_once_the_answer_is_in()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            var held = new Held<GetPerformanceVerificationExistsQuery>();
            _host.Container.Register(
                Component.For<IRequestPreProcessor<GetPerformanceVerificationExistsQuery>>().Instance(held),
                Component.For<IScreenElement>().ImplementedBy<ServicesToPerformViewModel>().Named("METHOD-SELECTION-SERVICES-TO-PERFORM").LifestyleTransient(),
                Component.For<MethodSelectionTranslations>(), Component.For<MethodSelectionValidationsTranslations>(), Component.For<CommonTranslations>(),
                Component.For<IDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDialogService>(_dialogs)));
            var services = (ServicesToPerformViewModel)_host.Container.Resolve<IScreenElement>("METHOD-SELECTION-SERVICES-TO-PERFORM");
            await services.Initialize(CancellationToken.None);
            services.PerformanceVerification.Value = true;

            services.PerformanceVerification.Value = false;
            Assert.True(services.PerformanceVerification.Value);

            held.Release.SetResult();
            for (var i = 0; i < 100 && services.PerformanceVerification.Value; i++)
                await Task.Delay(50);
            Assert.False(services.PerformanceVerification.Value);
        }

        /// <summary>
        /// A 2000 g checkweigher (d 0.5 g) whose readings come through a control instrument other than the AWI: the user
        /// enters the instrument (a 300 g single-range balance, d = e = 0.1 g, no last calibration date) on the setup
        /// screen, and Next takes it; the setup screen of the certificate resumed in a new process shows it again.
        /// </summary>
        [Fact]
        public async Task The_control_instrument_setup_is_entered_accepted_and_comes_back_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            AwiccHost.Ok(await _host.Mediator.Send(new SetTestMethodsCommand(new TestMethodsDto("LMDC", true, 1, 1))));
            await AddArticle();
            var screen = NawiScreen<NAWIControlInstrumentSetupViewModel>("NAWI-CONTROL-INSTRUMENT-TEST-SETUP");
            await screen.Initialize(CancellationToken.None);
            screen.DeviceSetup.SerialNumber.Value = "N-1";
            screen.DeviceSetup.Manufacturer.Value = "Acme";
            screen.DeviceSetup.Model.Value = "B2";
            screen.DeviceSetup.TerminalManufacturer.Value = "Acme";
            screen.DeviceSetup.TerminalModel.Value = "T1";
            var weighing = screen.WeighingConfigurationSetup;
            weighing.InstrumentType.Value = weighing.AvailableInstrumentTypes.Single(t => t.Value == "SingleRange");
            weighing.UnitOfMeasure.Value = weighing.AvailableUnitsOfMeasure.Single(u => u.Value == "Gram");
            weighing.Ranges[0].Capacity.Value = 300m;
            weighing.Ranges[0].D.Value = 0.1m;
            weighing.Ranges[0].E.Value = 0.1m;
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();

            await SuspendAndResume();
            screen = NawiScreen<NAWIControlInstrumentSetupViewModel>("NAWI-CONTROL-INSTRUMENT-TEST-SETUP");
            await screen.Initialize(CancellationToken.None);
            weighing = screen.WeighingConfigurationSetup;
            Assert.Equal(("N-1", "T1", null), (screen.DeviceSetup.SerialNumber.Value, screen.DeviceSetup.TerminalModel.Value, screen.DeviceSetup.LastCalibrationDate.Value));
            Assert.Equal(("SingleRange", "Gram", 300m, 0.1m, 0.1m), ((string)weighing.InstrumentType.Value, (string)weighing.UnitOfMeasure.Value, weighing.Ranges[0].Capacity.Value, weighing.Ranges[0].D.Value, weighing.Ranges[0].E.Value));
            Assert.True(await screen.Save(CancellationToken.None));
        }

        /// <summary>
        /// A 3000 g checkweigher of two ranges (1500 g d 0.5 g, 3000 g d 1 g) with its control instrument set up: the
        /// pre-test screen opens on the 120 g load of the shipped series nearest the article's 125 g, made of the 100 g
        /// and 20 g weights; the six readings, below and above the load, are confirmed and Next completes it. Resumed in a
        /// new process, the setup screen is passed again without a question (a setup read back counted as changed) and
        /// the pre-test screen shows the readings with their mean and standard deviation (stored as first calculated).
        /// </summary>
        [Fact]
        public async Task The_control_instrument_pre_test_is_weighed_completed_and_comes_back_on_resume()
        {
            await StoredControlInstrument(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            var screen = NawiScreen<NAWIControlInstrumentPreTestViewModel>("NAWI-CONTROL-INSTRUMENT-PRE-TEST");
            await screen.Initialize(CancellationToken.None);
            Assert.Equal((120m, 2), (screen.TestSetup.TestLoadViewModel.Load.Value, screen.TestSetup.TestLoadViewModel.UsedWeights.Count));
            var readings = new[] { 119.9m, 120.1m, 120m, 120.1m, 119.9m, 120m };
            foreach (var (indication, reading) in screen.TestExecution.Indications.Zip(readings))
            {
                indication.Indication.Value = reading;
                await Confirm(indication, reading);
            }
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();

            await SuspendAndResume();
            var setup = NawiScreen<NAWIControlInstrumentSetupViewModel>("NAWI-CONTROL-INSTRUMENT-TEST-SETUP");
            await setup.Initialize(CancellationToken.None);
            Assert.True(await setup.Save(CancellationToken.None));
            screen = NawiScreen<NAWIControlInstrumentPreTestViewModel>("NAWI-CONTROL-INSTRUMENT-PRE-TEST");
            await screen.Initialize(CancellationToken.None);
            Assert.Equal(0, _dialogs.Asked);
            Assert.Equal(readings, screen.TestExecution.Indications.Select(i => i.Indication.Value.Value));
            Assert.Equal((120m, 0.09m), (screen.TestResults.RoundedMeanValue.Value, screen.TestResults.StandardDeviation.Value));
            Assert.True(screen.IsValid);
        }

        /// <summary>
        /// The control instrument changed after its pre-test was created (Back from the pre-test to the setup screen, a
        /// finer d): Next asks whether to drop the changed setup's test, and yes starts the pre-test again (the setup
        /// counted as in use only when read back from the file, so the change went through with the old pre-test kept).
        /// </summary>
        [Fact]
        public async Task A_control_instrument_changed_after_its_pre_test_asks_and_starts_the_pre_test_again()
        {
            await StoredControlInstrument(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            var preTest = NawiScreen<NAWIControlInstrumentPreTestViewModel>("NAWI-CONTROL-INSTRUMENT-PRE-TEST");
            await preTest.Initialize(CancellationToken.None);
            var screen = NawiScreen<NAWIControlInstrumentSetupViewModel>("NAWI-CONTROL-INSTRUMENT-TEST-SETUP");
            await screen.Initialize(CancellationToken.None);

            screen.WeighingConfigurationSetup.Ranges[0].D.Value = 0.05m;
            // The user presses Next once the change is stored (the view's handler sends it in the background).
            for (var i = 0; i < 100 && (await _host.Mediator.Send(new GetNAWIControlInstrumentSetupQuery())).Value.WeighingConfiguration.Ranges.First().D != 0.05m; i++)
                await Task.Delay(50);

            Assert.True(await screen.Save(CancellationToken.None));
            Assert.Equal(1, _dialogs.Asked);
            for (var i = 0; i < 100 && (await _host.Mediator.Send(new GetNAWIControlInstrumentPreTestQuery())).IsSuccess; i++)
                await Task.Delay(50);
            Assert.True((await _host.Mediator.Send(new GetNAWIControlInstrumentPreTestQuery())).IsFailure);
        }
    }
}
