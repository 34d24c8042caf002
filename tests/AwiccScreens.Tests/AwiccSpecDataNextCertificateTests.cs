using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EngineWalk;
using NorreRo.Common.Application.AdditionalEquipment.Commands.SetAdditionaEquipmentSet;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Commands.CompletePerformanceVerification;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Queries.GetPerformanceVerificationQuestions;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.Complete;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenance;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.AddOrUpdateNAWISetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using NorreRo.Engine.Workflow;
using Xunit;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace AwiccScreens.Tests
{
    public sealed partial class AwiccWalkTests
    {
        /// <summary> A new certificate of the checkweigher, the given screen's entries sent, finished; then the device's next certificate in a new process. </summary>
        private async Task FinishedAndNext(Func<Task> entries)
        {
            var run = Factory().CreateAndRunCertificate(new CreateCertificateRequest { ArmDevice = Checkweigher, CertificateCode = "AWICC", ServiceProvider = "SP-1" }, CancellationToken.None);
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            await AddArticle("A-1");
            await entries();
            for (var moves = 0; _runtime.Window.Current != "FINAL-SCREEN" && moves < 20; moves++)
                await _runtime.Last.Next();
            await _runtime.Last.Hub.FinishWorkflow();
            await run;
            await WritesPace.Done();
            Assert.Equal("Completed", Queued().Status);

            _runtime.Host = _host = new AwiccHost(_first.Root);
            _runtime.Window = new WizardWindow();
            _ = Factory().CreateAndRunCertificate(new CreateCertificateRequest { ArmDevice = Checkweigher, CertificateCode = "AWICC", ServiceProvider = "SP-1" }, CancellationToken.None);
        }

        /// <summary>
        /// On a new certificate's test equipment screen the technician picks the registry's tachometer and ambient
        /// thermometer, ticks store for next certificate and finishes the certificate; the device's next certificate (a new
        /// process) opens its test equipment screen with both taken (the finished certificate left its weight sets but no
        /// additional equipment in the device's specification data, so the next one took none).
        /// </summary>
        [Fact]
        public async Task Additional_equipment_stored_for_the_next_certificate_is_taken_by_the_devices_next_certificate()
        {
            new DataFolder(_first.Root).WriteList("equipment.xml", "Equipment", new[]
            {
                new Equipment { Id = 1, EquipmentNumber = "TACH-1", EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 6, Name = "Tachometer" } },
                new Equipment { Id = 2, EquipmentNumber = "AMB-2", EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 23, Name = "Ambient Thermometer" } },
            });
            await FinishedAndNext(async () =>
            {
                // What the test equipment screen sends: its configuration, then the picked equipment with store for next certificate ticked.
                AwiccHost.Ok(await _host.Mediator.Send(new GetEquipmentConfigurationQuery()));
                var picked = _host.Container.Resolve<IEquipmentService>().GetAllAllowedEquipment().Value;
                AwiccHost.Ok(await _host.Mediator.Send(new SetAdditionalEquipmentSetCommand(new AdditionalEquipmentSetDto { EquipmentSet = picked, StoreForNextCertificate = true })));
            });

            AwiccHost.Ok(await _host.Mediator.Send(new GetEquipmentConfigurationQuery()));
            var taken = await _host.Mediator.Send(new GetTestEquipmentQuery());
            AwiccHost.Ok(taken);
            Assert.Equal(new[] { ("AMB-2", EquipmentType.AmbientThermometer), ("TACH-1", EquipmentType.Tachometer) },
                taken.Value?.EquipmentSet?.Select(e => (e.EquipmentNumber, e.Type)).OrderBy(e => e.EquipmentNumber));
        }

        /// <summary>
        /// The electrical components entered on a certificate (a terminal-controlled device, its load cell) open the device's
        /// next certificate's electrical components screen (the finished certificate left none in the specification data).
        /// </summary>
        [Fact]
        public async Task Electrical_components_of_a_finished_certificate_open_the_devices_next_certificate()
        {
            await FinishedAndNext(async () => AwiccHost.Ok(await _host.Mediator.Send(new SetElectricalComponentCommand
            {
                ElectricalComponents = new ElectricalComponentDto
                {
                    SystemControl = new SystemControlDto { Type = "Terminal" },
                    JunctionBox = new JunctionBoxDto { Type = "Analog" },
                    Terminal = new TerminalDto
                    {
                        Manufacturer = new Lockable<string>("Acme"), Model = new Lockable<string>("T-9"), SoftwareVersion = new Lockable<string>("2.1"),
                        SerialNo = new Lockable<string>("TS-1"), AssetNumber = new Lockable<string>("AN-1")
                    },
                    Motor = new MotorDto { Manufacturer = "Motors Ltd", Model = "M-1", VFDManufacturer = "Drives Ltd", VFDModel = "V-1" },
                    Loadcell = new LoadcellDto { Manufacturer = "Cells Ltd", Model = "LC-5", Type = "Catchweigher", SerialNumber = "LS-1", FirmwareVersion = "1.0" }
                }
            })));

            var next = await _host.Mediator.Send(new GetElectricalComponentsQuery());
            AwiccHost.Ok(next);
            Assert.Equal(("Terminal", "T-9", "LC-5"), (next.Value?.SystemControl?.Type, next.Value?.Terminal?.Model.Value, next.Value?.Loadcell?.Model));
        }

        /// <summary>
        /// The control instrument set up on a certificate (LMDC) is the NAWI setup screen's setup on the device's next
        /// certificate (the finished certificate left no setup in the specification data, so the next one started empty).
        /// </summary>
        [Fact]
        public async Task The_NAWI_setup_of_a_finished_certificate_opens_the_devices_next_certificate()
        {
            await FinishedAndNext(async () =>
            {
                AwiccHost.Ok(await _host.Mediator.Send(new SetTestMethodsCommand(new TestMethodsDto("LMDC", true, 1, 1))));
                AwiccHost.Ok(await _host.Mediator.Send(new CreateNAWISetupFromSpecDataCommand()));
                var setup = (await _host.Mediator.Send(new GetNAWIControlInstrumentSetupQuery())).Value;
                setup.Device = new NAWIControlInstrumentSetupDeviceDto { SerialNumber = "N-1", Manufacturer = "Acme", Model = "B2", TerminalManufacturer = "Acme", TerminalModel = "T1", LastCalibrationDate = new DateTime(2026, 6, 1) };
                setup.WeighingConfiguration = setup.WeighingConfiguration with
                {
                    InstrumentType = "SingleRange", RangeCount = 1, UnitOfMeasure = "Gram",
                    Ranges = new[] { new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData.RangeDto { Number = 1, Capacity = 300m, D = 0.1m, E = 0.1m } }
                };
                AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateNAWISetupCommand(setup)));
            });

            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateNAWISetupFromSpecDataCommand()));
            var next = (await _host.Mediator.Send(new GetNAWIControlInstrumentSetupQuery())).Value;
            Assert.Equal(("N-1", 300m), (next.Device?.SerialNumber, next.WeighingConfiguration?.Ranges?.Select(r => r.Capacity).FirstOrDefault()));
        }

        /// <summary>
        /// The services and tolerance chosen on a certificate's method selection (performance verification and preventive
        /// maintenance, NIST maintenance) are the device's next certificate's method selection (the finished certificate left
        /// no method selection in the specification data, so the next one started with nothing chosen).
        /// </summary>
        [Fact]
        public async Task The_method_selection_of_a_finished_certificate_opens_the_devices_next_certificate()
        {
            await FinishedAndNext(async () =>
            {
                AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, false, false, false, false, true), false)));
                AwiccHost.Ok(await _host.Mediator.Send(new SetAdditionalServicesCommand(new AdditionalServicesDto(true, true))));
            });

            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            var services = (await _host.Mediator.Send(new GetServicesToPerformQuery())).Value;
            var tolerances = (await _host.Mediator.Send(new GetTolerancesToApplyQuery())).Value;
            Assert.Equal((true, true, true), (services.AdditionalServices.PerformanceVerification.Value, services.AdditionalServices.PreventiveMaintenance.Value, tolerances.NistMaintenance.Value));
        }

        private static IEnumerable<PerformanceVerificationQuestionDto> Questions(IEnumerable<PerformanceVerificationQuestionPanelDto> panels) =>
            panels?.SelectMany(p => (p.QuestionItems ?? Enumerable.Empty<PerformanceVerificationQuestionDto>()).Concat(Questions(p.SubPanels))) ?? Enumerable.Empty<PerformanceVerificationQuestionDto>();

        /// <summary>
        /// The performance verification answered on a certificate (its first question failed) opens the device's next
        /// certificate's performance verification with that answer (the finished certificate left none in the specification
        /// data, so every question started not applicable).
        /// </summary>
        [Fact]
        public async Task The_performance_verification_of_a_finished_certificate_opens_the_devices_next_certificate()
        {
            await FinishedAndNext(async () =>
            {
                var answered = (await _host.Mediator.Send(new GetPerformanceVerificationQuestionsQuery())).Value;
                Questions(answered.PanelQuestionItems).First().Answer = "Fail";
                AwiccHost.Ok(await _host.Mediator.Send(new CompletePerformanceVerificationCommand(answered)));
            });

            var next = await _host.Mediator.Send(new GetPerformanceVerificationQuestionsQuery());
            AwiccHost.Ok(next);
            Assert.Equal("Fail", Questions(next.Value.PanelQuestionItems).First().Answer);
        }

        /// <summary>
        /// The preventive maintenance checklist of a certificate (the reject device failed) opens the device's next
        /// certificate's checklist (the finished certificate left none in the specification data, so it started unanswered).
        /// </summary>
        [Fact]
        public async Task The_preventive_maintenance_of_a_finished_certificate_opens_the_devices_next_certificate()
        {
            await FinishedAndNext(async () =>
            {
                var checklist = await _host.Mediator.Send(new GetPreventativeMaintenanceQuery());
                checklist.SortingDevice.RejectDevice = "Fail";
                AwiccHost.Ok(await _host.Mediator.Send(new CompletePreventativeMaintenanceCommand(checklist)));
            });

            Assert.Equal("Fail", (await _host.Mediator.Send(new GetPreventativeMaintenanceQuery())).SortingDevice?.RejectDevice);
        }
    }
}
