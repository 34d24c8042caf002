using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.AWICC.Workflow;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetSkipAsFound;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The main workflow's paths that the method selection opens (the NAWI control instrument, maintenance and
    /// verification with As Found skipped), each walked from the customer screen to the final screen.
    /// </summary>
    public sealed class AwiccWorkflowPathTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        private static readonly string[] Opening =
        {
            "CUSTOMER", "ELECTRICAL-COMPONENTS", "METHOD-SELECTION", "WEIGHING-INSTRUMENT", "WEIGHTSET-SELECTION", "TEST-EQUIPMENT", "DYNAMIC-TEST-LOAD-DEFINITION"
        };

        /// <summary> Runs a new certificate's workflow, moving on until the final screen or until nothing moves. </summary>
        private async Task<(AwiccHost.Run Run, string Stage)> WalkToTheEnd()
        {
            var run = _host.NewWorkflow();
            await run.Workflow.Run(new AwiccWorkflowState("C-42"), CancellationToken.None);
            for (var moves = 0; run.Wizard.Current != "FINAL-SCREEN" && moves < 40; moves++)
                await run.Navigation.MoveNext();
            return (run, (await _host.Mediator.Send(new GetCertificateStageQuery())).Value);
        }

        [Fact]
        public async Task The_NAWI_control_instrument_chosen_on_method_selection_brings_its_setup_and_pre_test_before_the_as_found_round()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetTestMethodsCommand(new TestMethodsDto("LMDC", true, 1, 1))));

            var (run, stage) = await WalkToTheEnd();

            Assert.Equal(Opening.Concat(new[]
            {
                "NAWI-CONTROL-INSTRUMENT-TEST-SETUP", "NAWI-CONTROL-INSTRUMENT-PRE-TEST", "STAGE-SWITCH", "CONDITIONS-SCREEN", "CORRECTION-FACTOR", "PROGRESS",
                "STAGE-SWITCH", "CONDITIONS-SCREEN", "CORRECTION-FACTOR", "PROGRESS", "STAGE-SWITCH", "CONDITIONS-SCREEN", "FINAL-SCREEN"
            }), run.Wizard.Shown);
            Assert.Equal("Final", stage);
        }

        [Theory]
        [InlineData(true, false, new[] { "PREVENTATIVE-MAINTENANCE" })]
        [InlineData(false, true, new[] { "PERFORMANCE-VERIFICATION" })]
        [InlineData(true, true, new[] { "PREVENTATIVE-MAINTENANCE", "PERFORMANCE-VERIFICATION" })]
        public async Task With_as_found_skipped_maintenance_and_verification_come_once_before_the_as_left_round_and_the_final_stage_follows(bool maintenance, bool verification, string[] services)
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetAdditionalServicesCommand(new AdditionalServicesDto(verification, maintenance))));
            AwiccHost.Ok(await _host.Mediator.Send(new SetSkipAsFoundCommand(true)));

            var (run, stage) = await WalkToTheEnd();

            Assert.Equal(Opening.Append("STAGE-SWITCH").Concat(services).Concat(new[]
            {
                "CONDITIONS-SCREEN", "CORRECTION-FACTOR", "PROGRESS", "STAGE-SWITCH", "CONDITIONS-SCREEN", "FINAL-SCREEN"
            }), run.Wizard.Shown);
            Assert.Equal("Final", stage);
        }
    }
}
