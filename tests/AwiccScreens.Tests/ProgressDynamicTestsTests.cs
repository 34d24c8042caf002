using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibility;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicReproducibilityTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmDynamicRepeatabilityIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary> The progress screen's values for an article's dynamic tests, as its test plan configures them. </summary>
    public sealed class ProgressDynamicTestsTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        /// <summary> The progress screen's dynamic test states of the one article's lane and conveyor: (reproducibility, repeatability, eccentricity, lane's dynamic testing done). </summary>
        private async Task<(string, string, string, bool)> Progress()
        {
            var lane = (await _host.Mediator.Send(new GetProgressDataQuery("AsFound"))).ArticleItems.Single().LaneItems.Single();
            var conveyor = lane.ConveyorItems.Single();
            return (conveyor.DynamicReproducibilityTestState, conveyor.DynamicRepeatabilityTestState, conveyor.DynamicEccentricityTestState, lane.DynamicTestingCompleted);
        }

        [Fact]
        public async Task A_dynamic_reproducibility_test_reads_NA_until_the_test_plan_chooses_it_then_not_started_and_completed_and_the_lane_is_done_once_repeatability_completes_too()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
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

            // A new certificate's test plan holds the dynamic repeatability test only.
            Assert.Equal(("NA", "Not started", "NA", false), await Progress());

            // The method selection's test plan: "all conveyors" of the reproducibility column.
            AwiccHost.Ok(await _host.Mediator.Send(new SetDynamicReproducibilityTestPlanMatrixCommand(true)));
            Assert.Equal(("Not started", "Not started", "NA", false), await Progress());

            var id = new CertificateTestIdDto { Stage = "AsFound", ArticleId = "A-1", LaneNumber = 1, ConveyorNumber = 1 };
            AwiccHost.Ok(await _host.Mediator.Send(new CreateTestCommand { TestId = id }));
            foreach (var indication in (await _host.Mediator.Send(new GetDynamicReproducibilityQuery(id))).Value.Execution.Indications)
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmDynamicReproducibilityIndicationCommand(id, indication.Id, 125.1m)));
            AwiccHost.Ok(await _host.Mediator.Send(new CompleteDynamicReproducibilityTestCommand { TestId = id }));

            // Reproducibility has no verdict: Completed; the lane's dynamic testing waits for its repeatability test.
            Assert.Equal(("Completed", "Not started", "NA", false), await Progress());

            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicRepeatabilityTestCommand(id)));
            foreach (var indication in (await _host.Mediator.Send(new GetDynamicRepeatabilityQuery("A-1", 1, 1, "AsFound"))).Value.Execution.Indications)
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmDynamicRepeatabilityIndicationCommand(id, indication.Value.Id, 125.1m)));
            AwiccHost.Ok(await _host.Mediator.Send(new CompleteDynamicRepeatabilityTestCommand(new DynamicRepeatabilityTestCandidate { TestId = CertificateTestId.Create("AsFound", "A-1", 1, 1).Value })));

            // With no tolerance chosen there is no systematic error MPE to judge against: Completed; the lane's dynamic testing is done.
            Assert.Equal(("Completed", "Completed", "NA", true), await Progress());
        }
    }
}
