using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Screens.ElectricalComponents;
using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel;
using NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections;
using NorreRo.AWICC.Screens.PerformanceVerification;
using NorreRo.AWICC.Screens.PerformanceVerification.ViewModel;
using NorreRo.AWICC.Screens.PreventativeMaintenance;
using NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel;
using NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections;
using NorreRo.CommonUi.Services;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.OBNEFEN.Screens.PreventativeMaintenance.ViewModel.Sections;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using NorreRo.Engine.ViewModels;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using Option = NorreRo.Engine.ChangeableOptionItem<string>;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The PREVENTATIVE-MAINTENANCE, PERFORMANCE-VERIFICATION and ELECTRICAL-COMPONENTS steps, registered by name as the
    /// module's screens installer registers them, over the application layer's real handlers, for new devices of the
    /// registry: answered as a user answers them, accepted, and read back after a resume in a new process.
    /// </summary>
    public sealed class MaintenanceScreensTests : IDisposable
    {

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public MaintenanceScreensTests() => _host = _first;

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

        /// <summary> The method selection's additional services, as its services element sends them when ticked. </summary>
        private async Task Choose(bool preventiveMaintenance, bool performanceVerification) =>
            AwiccHost.Ok(await _host.Mediator.Send(new SetAdditionalServicesCommand(new AdditionalServicesDto(performanceVerification, preventiveMaintenance))));

        /// <summary> Suspends the certificate and resumes it in a new process. </summary>
        private async Task SuspendAndResume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
        }

        private T Screen<T>(string name, params IRegistration[] parts) where T : IWizardViewModel
        {
            _host.Container.Register(parts);
            return (T)_host.Container.Resolve<IWizardViewModel>(name);
        }

        private PreventativeMaintenanceViewModel PreventativeMaintenance() => Screen<PreventativeMaintenanceViewModel>("PREVENTATIVE-MAINTENANCE",
            Component.For<CoversGuardsSectionViewModel>().LifestyleTransient(), Component.For<ElectricalSystemSectionViewModel>().LifestyleTransient(),
            Component.For<EquipmentSafetySectionViewModel>().LifestyleTransient(), Component.For<PneumaticsSectionViewModel>().LifestyleTransient(),
            Component.For<ProductHandlingSectionViewModel>().LifestyleTransient(), Component.For<RecommendationsSectionViewModel>().LifestyleTransient(),
            Component.For<SafetySectionViewModel>().LifestyleTransient(), Component.For<SensorsAlarmsSectionViewModel>().LifestyleTransient(),
            Component.For<ServiceRecommendationSectionViewModel>().LifestyleTransient(), Component.For<SoftwareSectionViewModel>().LifestyleTransient(),
            Component.For<SortingDeviceSectionViewModel>().LifestyleTransient(), Component.For<SupportFrameSectionViewModel>().LifestyleTransient(),
            Component.For<WeighingComponentsSectionViewModel>().LifestyleTransient(),
            Component.For<IWizardViewModel, PreventativeMaintenanceViewModel>().ImplementedBy<PreventativeMaintenanceViewModel>().Named("PREVENTATIVE-MAINTENANCE").LifestyleTransient(),
            Component.For<PreventativeMaintenanceTranslations>());

        private PerformanceVerificationViewModel PerformanceVerification() => Screen<PerformanceVerificationViewModel>("PERFORMANCE-VERIFICATION",
            Component.For<PerformanceVerificationQuestionViewModel>().LifestyleTransient(),
            Component.For<IPerformanceVerificationQuestionViewModelFactory>().AsFactory(),
            Component.For<IWizardViewModel, PerformanceVerificationViewModel>().ImplementedBy<PerformanceVerificationViewModel>().Named("PERFORMANCE-VERIFICATION").LifestyleTransient(),
            Component.For<IPerformanceVerificationPanelViewModelFactory>().ImplementedBy<PerformanceVerificationPanelViewModelFactory>(),
            Component.For<PerformanceVerificationTranslations>());

        private ElectricalComponentsViewModel ElectricalComponents() => Screen<ElectricalComponentsViewModel>("ELECTRICAL-COMPONENTS",
            Component.For<IWizardViewModel, ElectricalComponentsViewModel>().ImplementedBy<ElectricalComponentsViewModel>().Named("ELECTRICAL-COMPONENTS").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<SystemControlTypeViewModel>().Named("ELECTRICAL-COMPONENTS-SYSTEMCONTROLTYPE").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<IpcViewModel>().Named("ELECTRICAL-COMPONENTS-IPC").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<LoadcellViewModel>().Named("ELECTRICAL-COMPONENTS-LOADCELL").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<MotorViewModel>().Named("ELECTRICAL-COMPONENTS-MOTOR").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<RtcViewModel>().Named("ELECTRICAL-COMPONENTS-RTC").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<TerminalViewModel>().Named("ELECTRICAL-COMPONENTS-TERMINAL").LifestyleTransient(),
            Component.For<IScreenElement>().ImplementedBy<JunctionBoxViewModel>().Named("ELECTRICAL-COMPONENTS-JUNCTIONBOX").LifestyleTransient(),
            Component.For<ElectricalComponentsTranslation>(),
            Component.For<IDirectConnectionService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDirectConnectionService>(new Unused())));

        /// <summary> The panels that hold questions (a parent panel holds panels), each of which its view marks as seen once shown. </summary>
        private static IEnumerable<IPerformanceVerificationPanelViewModel> Panels(IEnumerable<IPerformanceVerificationPanelViewModel> panels) =>
            panels.SelectMany(p => p is PerformanceVerificationParentPanelViewModel parent ? Panels(parent.SubPanels) : new[] { p });

        /// <summary> Every question of the screen, in its order. </summary>
        private static IEnumerable<PerformanceVerificationQuestionViewModel> Questions(PerformanceVerificationViewModel screen) => Panels(screen.Panels)
            .SelectMany(p => p is HeaderPerformanceVerificationPanelViewModel header ? header.QuestionItems : ((NonHeaderPerformanceVerificationPanelViewModel)p).QuestionItems);

        /// <summary> The sections, each of which its view marks as seen once the user has been through it. </summary>
        private static NorreRo.AWICC.Screens.CommonElements.FocusableViewModel[] Sections(PreventativeMaintenanceViewModel s) => new NorreRo.AWICC.Screens.CommonElements.FocusableViewModel[]
        {
            s.CoversGuardsSectionViewModel, s.ElectricalSystemSectionViewModel, s.EquipmentSafetySectionViewModel, s.PneumaticsSectionViewModel,
            s.ProductHandlingSectionViewModel, s.RecommendationsSectionViewModel, s.SafetySectionViewModel, s.SensorsAlarmsSectionViewModel,
            s.ServiceRecommendationSectionViewModel, s.SoftwareSectionViewModel, s.SortingDeviceSectionViewModel, s.SupportFrameSectionViewModel,
            s.WeighingComponentsSectionViewModel
        };

        /// <summary> Picks the answer of that name from the section's list for each field. </summary>
        private static void Answer(IEnumerable<Option> answers, string answer, params ViewModelPropertyEx<Option>[] fields)
        {
            foreach (var field in fields)
                field.Value = answers.Single(a => a.Value == answer);
        }

        /// <summary>
        /// A 3000 g checkweigher of two ranges (1500 g d 0.5 g, 3000 g d 1 g) with preventive maintenance chosen: each
        /// section is answered (the software backups yes or no, as its section offers them: the checklist took only pass or fail
        /// there, so Next was refused with nothing shown), the comments left empty, the recommendations given (no frequency: its
        /// list has no values); each section seen as its view marks it; Next stores the checklist, and the answers come back on the screen of the certificate resumed in a new process.
        /// </summary>
        [Fact]
        public async Task The_preventive_maintenance_checklist_is_accepted_and_comes_back_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            await Choose(true, false);
            var screen = PreventativeMaintenance();
            await screen.Initialize(CancellationToken.None);

            var c = screen.CoversGuardsSectionViewModel;
            Answer(c.AnswerItems, "Pass", c.SafetyGuards, c.MoveableGuards, c.GuardingMountingHardware, c.Interlocks, c.GasStruts);
            var e = screen.ElectricalSystemSectionViewModel;
            Answer(e.AnswerItems, "Pass", e.ElectricalCabinet, e.TerminalHMI, e.ElectricalComponents, e.Earthing, e.Labels, e.Cables);
            Answer(e.AnswerItems, "N/A", e.AirConditioner);
            Answer(screen.EquipmentSafetySectionViewModel.AnswerItems, "Pass", screen.EquipmentSafetySectionViewModel.SafetyInspection);
            var pn = screen.PneumaticsSectionViewModel;
            Answer(pn.AnswerItems, "N/A", pn.AirSupplySystem, pn.MaintenanceUnit, pn.HosesConnectors, pn.PressureMonitoring);
            var ph = screen.ProductHandlingSectionViewModel;
            Answer(ph.AnswerItems, "Pass", ph.ToothBelt, ph.Motor, ph.InfeedTransition, ph.OutfeedTransition, ph.Sprockets, ph.Bearings, ph.Rollers, ph.GlidingPlate,
                ph.TransferPlates, ph.GuideRails, ph.Encoder);
            Answer(ph.AnswerItems, "Pass with Adjustments", ph.ConveyorBelts);
            var sa = screen.SafetySectionViewModel;
            Answer(sa.AnswerItems, "Pass", sa.EmergencyStop, sa.Controls, sa.Interlocks);
            var se = screen.SensorsAlarmsSectionViewModel;
            Answer(se.AnswerItems, "Pass", se.Sensors, se.Reflectors, se.SignalingDevice);
            var sr = screen.ServiceRecommendationSectionViewModel;
            Answer(sr.YesNoAnswerItems, "Yes", sr.AllSpareParts);
            var so = screen.SoftwareSectionViewModel;
            Answer(so.AnswerItems, "Yes", so.SoftwareVersion, so.Backup);
            Answer(so.AnswerItems, "N/A", so.XRBackup, so.BackupAdditionalFlashcard, so.BackupMTDatabase);
            var sd = screen.SortingDeviceSectionViewModel;
            Answer(sd.AnswerItems, "Fail", sd.RejectDevice);
            Answer(sd.AnswerItems, "Pass", sd.RejectBin);
            var sf = screen.SupportFrameSectionViewModel;
            Answer(sf.AnswerItems, "Pass", sf.SupportFrameClean, sf.FixedFeet, sf.Casters);
            var w = screen.WeighingComponentsSectionViewModel;
            Answer(w.AnswerItems, "Pass", w.WeighingConveyor, w.Loadcell);
            var r = screen.RecommendationsSectionViewModel;
            Answer(r.CareContractAnswerItems, "Standard care", r.CareContract);
            Answer(r.SparePartKitsAnswerItems, "Basic care", r.SparePartKits);
            Answer(r.UserTrainingAnswerItems, "No", r.UserTraining);
            Answer(r.YesNoAnswerItems, "No", r.SystemUpgrade, r.TestSamples, r.SystemReplacement);
            Answer(r.YesNoAnswerItems, "Yes", r.SpareWearParts);
            r.PhaseOutYear.Value = 2031m;

            foreach (var section in Sections(screen))
                section.IsFocusValid = true;
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();
            await SuspendAndResume();
            screen = PreventativeMaintenance();
            await screen.Initialize(CancellationToken.None);

            Assert.Equal(("Fail", "Pass"), (screen.SortingDeviceSectionViewModel.RejectDevice.Value?.Value, screen.SortingDeviceSectionViewModel.RejectBin.Value?.Value));
            Assert.Equal("Pass with Adjustments", screen.ProductHandlingSectionViewModel.ConveyorBelts.Value?.Value);
            r = screen.RecommendationsSectionViewModel;
            Assert.Equal(("Standard care", "Yes", 2031m), (r.CareContract.Value?.Value, r.SpareWearParts.Value?.Value, r.PhaseOutYear.Value));
            Assert.Equal(("Yes", "Yes"), (screen.ServiceRecommendationSectionViewModel.AllSpareParts.Value?.Value, screen.SoftwareSectionViewModel.Backup.Value?.Value));
            Assert.True(screen.IsValid);
        }
        /// <summary>
        /// A 2000 g checkweigher (d 0.5 g) with performance verification chosen: the questions open not applicable; the user
        /// passes the first, fails the second and marks the third as needing attention; Next stores them, and they come back on
        /// the screen of the certificate resumed in a new process.
        /// </summary>
        [Fact]
        public async Task The_performance_verification_answers_are_accepted_and_come_back_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            await Choose(false, true);
            var screen = PerformanceVerification();
            await screen.Initialize(CancellationToken.None);
            var questions = Questions(screen).ToList();
            Assert.All(questions, q => Assert.Equal("NotApplicable", q.Answer.Value.Value));

            var answers = new[] { "Pass", "Fail", "PassButNeedsAttention" };
            for (var i = 0; i < answers.Length; i++)
                questions[i].Answer.Value = questions[i].AvailableAnswers.Single(a => a.Value == answers[i]);
            foreach (var panel in Panels(screen.Panels))
                ((NorreRo.AWICC.Screens.CommonElements.FocusableViewModel)panel).IsFocusValid = true;
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();
            await SuspendAndResume();
            screen = PerformanceVerification();
            await screen.Initialize(CancellationToken.None);

            var stored = Questions(screen).ToList();
            Assert.Equal(questions.Select(q => q.QuestionKey), stored.Select(q => q.QuestionKey));
            Assert.Equal(answers.Append("NotApplicable"), stored.Take(4).Select(q => q.Answer.Value.Value));
        }
        /// <summary>
        /// A 600 g checkweigher (d = e = 0.1 g): the user picks a terminal as the system control and types its data, the motor's,
        /// the load cell's and the junction box type (the makers' lists have no rows); Next stores them, and they come back on
        /// the screen of the certificate resumed in a new process.
        /// </summary>
        [Fact]
        public async Task The_electrical_components_are_accepted_and_come_back_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            var screen = ElectricalComponents();
            await screen.Initialize(CancellationToken.None);

            screen.SystemControlTypeViewModel.Type.Value = screen.SystemControlTypeViewModel.Types.Single(t => t == "Terminal");
            var t = screen.TerminalViewModel;
            (t.Manufacturer.Value, t.Model.Value, t.SoftwareVersion.Value, t.SerialNo.Value, t.AssetNumber.Value) = ("Acme", "T-9", "2.1", "TS-1", "AN-1");
            var m = screen.MotorViewModel;
            (m.Manufacturer.Value, m.Model.Value, m.VFDManufacturer.Value, m.VFDModel.Value) = ("Motors Ltd", "M-1", "Drives Ltd", "V-1");
            var l = screen.LoadcellViewModel;
            (l.Manufacturer.Value, l.Model.Value, l.Type.Value, l.SerialNumber.Value, l.FirmwareVersion.Value) = ("Cells Ltd", "LC-5", "Catchweigher", "LS-1", "1.0");
            screen.JunctionBoxViewModel.Type.Value = screen.JunctionBoxViewModel.Types.First();
            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            screen.Dispose();
            await SuspendAndResume();
            screen = ElectricalComponents();
            await screen.Initialize(CancellationToken.None);

            Assert.Equal(("Terminal", "TS-1", "LC-5", "Drives Ltd"), (screen.SystemControlTypeViewModel.Type.Value, screen.TerminalViewModel.SerialNo.Value,
                screen.LoadcellViewModel.Model.Value, screen.MotorViewModel.VFDManufacturer.Value));
            Assert.True(screen.IsValid);
        }
    }
}
