using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.State;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The actions the package calibration screen offers, as its state manager decides them.
    /// </summary>
    public class TestLoadCalibrationStateTests
    {
        private sealed class NoAudit : ITestLoadCalibrationAuditService
        {
            public bool AuditRecordExists(string articleId) => false;
        }

        private static TestLoadCalibrationStateDto Calibration(bool sentToAwi, bool completed = false) => new()
        {
            ArticleId = "A1", Indications = Array.Empty<TestLoadCalibrationIndicationSummaryDto>(),
            IsManualEntry = false, TestSentToAWI = sentToAwi, Completed = completed
        };

        [Fact]
        public async Task A_test_sent_to_the_device_can_only_load_its_results_or_restart_and_a_completed_one_nothing()
        {
            var manager = new TestLoadCalibrationStateManager(new NoAudit());

            var sent = (await manager.EvaluateObjectState(Calibration(sentToAwi: true))).CurrentState;
            Assert.Equal((false, true, false, false, true),
                (sent.SetupEnabled, sent.LoadTestResultsEnabled, sent.SendTestToAWIEnabled, sent.CanAbandon, sent.CanRestart));

            var completed = (await manager.EvaluateObjectState(Calibration(sentToAwi: true, completed: true))).CurrentState;
            Assert.Equal((false, false, false, false, false, false),
                (completed.SetupEnabled, completed.ExecutionEnabled, completed.LoadTestResultsEnabled, completed.SendTestToAWIEnabled,
                    completed.CanAbandon, completed.CanRestart));
        }

        [Fact]
        public async Task A_reference_load_the_calibration_refused_stops_the_execution()
        {
            var manager = new TestLoadCalibrationStateManager(new NoAudit());
            var refused = ValidationErrorCollection.Empty.WithError(
                ValidationError.Create("ReferenceWeightsTestLoad", string.Empty, "NominalValueOutOfRange"));

            Assert.True((await manager.EvaluateObjectState(Calibration(false), ValidationErrorCollection.Empty, CancellationToken.None)).CurrentState.ExecutionEnabled);
            Assert.False((await manager.EvaluateObjectState(Calibration(false), refused, CancellationToken.None)).CurrentState.ExecutionEnabled);
        }
    }
}
