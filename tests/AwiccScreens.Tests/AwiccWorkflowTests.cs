using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NorreRo.AWICC.Workflow;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetSkipAsFound;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetGrossWeight;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetPercentOfCapacity;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetMID;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The module's main workflow (which screen follows which, and the certificate stage it moves on at each
    /// stage switch) over the application layer's real handlers and the engine's navigation hub.
    /// </summary>
    public sealed class AwiccWorkflowTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        private async Task<string> Stage() => (await _host.Mediator.Send(new GetCertificateStageQuery())).Value;

        /// <summary> A new certificate whose method selection screen has been opened (it initialises the selection). </summary>
        private async Task NewCertificate()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
        }

        /// <summary> The certificate as stored after its earlier rounds, at the given stage. </summary>
        private async Task StoredAt(string stage)
        {
            while (await Stage() != stage)
                AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
        }

        private static async Task Next(AwiccHost.Run run, int times = 1)
        {
            for (var i = 0; i < times; i++)
                await run.Navigation.MoveNext();
        }

        [Fact]
        public async Task A_new_certificate_walks_from_the_customer_screen_to_an_as_found_progress_round_and_then_an_as_left_round()
        {
            await NewCertificate();
            var run = _host.NewWorkflow();

            await run.Workflow.Run(new AwiccWorkflowState("C-42"), CancellationToken.None);
            await Next(run, 9);

            Assert.Equal(new[]
            {
                "CUSTOMER", "ELECTRICAL-COMPONENTS", "METHOD-SELECTION", "WEIGHING-INSTRUMENT", "WEIGHTSET-SELECTION", "TEST-EQUIPMENT",
                "DYNAMIC-TEST-LOAD-DEFINITION", "STAGE-SWITCH", "CONDITIONS-SCREEN", "CORRECTION-FACTOR", "PROGRESS"
            }, run.Wizard.Shown);
            Assert.Equal("AsFound", await Stage());
            // What the dynamic test load definition screen's article asks: its gross weight at the finest range's places and its share of the capacity.
            Assert.Equal(125.1m, await _host.Mediator.Send(new GetGrossWeigthQuery { NominalNetWeight = 100m, NominalTareWeight = 25.05m, DecimalPlaces = 1 }));
            Assert.Equal(21, await _host.Mediator.Send(new GetPercentOfCapacityQuery { MaxCapacity = 600m, NominalGrossWeight = 125.1m }));

            var firstRound = run.Wizard.Shown.Count;
            await Next(run, 3);

            Assert.Equal(new[] { "STAGE-SWITCH", "CONDITIONS-SCREEN", "CORRECTION-FACTOR", "PROGRESS" }, run.Wizard.Shown.Skip(firstRound));
            Assert.Equal("AsLeft", await Stage());
        }

        [Fact]
        public async Task With_as_found_skipped_the_first_progress_round_runs_as_left_and_then_the_final_stage_follows()
        {
            await NewCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new SetSkipAsFoundCommand(true)));
            var run = _host.NewWorkflow();

            await run.Workflow.Run(new AwiccWorkflowState("C-42"), CancellationToken.None);
            await Next(run, 9);
            Assert.Equal("PROGRESS", run.Wizard.Current);
            Assert.Equal("AsLeft", await Stage());

            var firstRound = run.Wizard.Shown.Count;
            await Next(run);

            Assert.Equal(new[] { "STAGE-SWITCH", "CONDITIONS-SCREEN" }, run.Wizard.Shown.Skip(firstRound));
            Assert.Equal("Final", await Stage());
        }

        [Fact]
        public async Task A_certificate_resumed_as_left_goes_on_from_its_conditions_through_the_final_stage_to_the_final_screen_and_finishes_with_its_printout_data()
        {
            await NewCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, false, true, false, false, false), false)));
            await StoredAt("AsLeft");
            var run = _host.NewWorkflow();

            await run.Workflow.Resume(new AwiccWorkflowState("C-42") { IsResumed = true }, CancellationToken.None);
            Assert.Equal("CONDITIONS-SCREEN", run.Wizard.Current);
            var resumedAt = run.Wizard.Shown.Count;
            await Next(run, 4);

            Assert.Equal(new[] { "CORRECTION-FACTOR", "PROGRESS", "STAGE-SWITCH", "CONDITIONS-SCREEN", "FINAL-SCREEN" }, run.Wizard.Shown.Skip(resumedAt));
            Assert.Equal("Final", await Stage());
            Assert.True(run.Wizard.Commands.HasFlag(NorreRo.Engine.Integration.WorkflowCommands.Finish));

            await run.Navigation.Finish();

            Assert.True(run.Wizard.Closed);
            Assert.Contains("\"Completed\":\"", File.ReadAllText(Path.Combine(_host.CertificatesFolder, "C-42_Audit.json")));
            var printout = JsonConvert.DeserializeObject<CertificateDataModel>(File.ReadAllText(Path.Combine(_host.CertificatesFolder, "C-42.json")));
            Assert.Equal(("C-42", "Ann Lee"), (printout.Id, printout.TechnicianFullName));
            Assert.All(printout.RangeTolerances, t => Assert.Equal((1, 1), (t.ConveyorNumber, t.RangeNumber)));
            Assert.Equal(600m, printout.RangeTolerances.Last().MaximumDivisionNumber);
        }

        [Fact]
        public async Task With_MID_the_MID_screen_follows_the_as_left_and_the_final_conditions()
        {
            await NewCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new SetMIDCommand(true)));
            await StoredAt("AsLeft");
            var run = _host.NewWorkflow();

            await run.Workflow.Resume(new AwiccWorkflowState("C-42") { IsResumed = true }, CancellationToken.None);
            var resumedAt = run.Wizard.Shown.Count;
            await Next(run, 6);

            Assert.Equal(new[] { "MID", "CORRECTION-FACTOR", "PROGRESS", "STAGE-SWITCH", "CONDITIONS-SCREEN", "MID", "FINAL-SCREEN" }, run.Wizard.Shown.Skip(resumedAt));
        }

        [Fact]
        public async Task Preventative_maintenance_follows_the_as_found_progress_and_leads_into_the_as_left_round()
        {
            await NewCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new SetAdditionalServicesCommand(new AdditionalServicesDto(false, true))));
            await StoredAt("AsFound");
            var run = _host.NewWorkflow();

            await run.Workflow.Resume(new AwiccWorkflowState("C-42") { IsResumed = true }, CancellationToken.None);
            Assert.Equal("CONDITIONS-SCREEN", run.Wizard.Current);
            var resumedAt = run.Wizard.Shown.Count;
            await Next(run, 4);

            Assert.Equal(new[] { "CORRECTION-FACTOR", "PROGRESS", "PREVENTATIVE-MAINTENANCE", "STAGE-SWITCH", "CONDITIONS-SCREEN" }, run.Wizard.Shown.Skip(resumedAt));
            Assert.Equal("AsLeft", await Stage());
        }

        [Fact]
        public async Task A_screen_found_invalid_while_resuming_holds_the_technician_at_the_resume_screen_until_acknowledged()
        {
            await NewCertificate();
            await StoredAt("AsFound");
            var run = _host.NewWorkflow();
            run.Wizard.Invalid.Add("WEIGHING-INSTRUMENT");
            var state = new AwiccWorkflowState("C-42") { IsResumed = true };

            await run.Workflow.Resume(state, CancellationToken.None);
            await Next(run);

            Assert.Equal("CONDITIONS-SCREEN", run.Wizard.Current);
            var error = Assert.Single(state.InitializationState.errors.ToErrors());
            Assert.Equal("ResumeScreensInvalid", error.ErrorCode);
            state.InitializationState = (state.InitializationState.errors, true);
            await Next(run);
            Assert.Equal("CORRECTION-FACTOR", run.Wizard.Current);
        }
    }
}
