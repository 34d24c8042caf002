/*
 * Works out which actions a dynamic reproducibility test currently allows: abandon, restart, load
 * results and send to AWI. EvaluateValidState rebuilds these flags from the current test DTO and
 * from the audit service. EvaluateInvalidState can only switch off sending, and only when the
 * error concerns the number of repeating weighings. Equality and hashing take only Abandonable and
 * Restartable into account.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.StateManager;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State
{
    public class TestActionsState : ValidatableAbstractState<DynamicReproducibilityTestDto>, IEquatable<TestActionsState>
    {
        private readonly IReproducibilityAuditService _reproducibilityAuditService;
        public bool Restartable { get; set; }
        public bool LoadTestResultsEnabled { get; private set; }
        public bool SendTestToAWIEnabled { get; private set; }
        /// <summary>
        /// Starts as true, so the state reads as abandonable until EvaluateValidState first runs.
        /// </summary>
        public bool Abandonable { get; set; } = true;

        public TestActionsState(DynamicReproducibilityTestDto obj, IReproducibilityAuditService reproducibilityAuditService) : base(obj)
        {
            _reproducibilityAuditService = reproducibilityAuditService ?? throw new ArgumentNullException(nameof(reproducibilityAuditService));
        }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // The non-short-circuit & means the audit lookup runs even when CanBeAbadoned is
            // false. Any existing audit record for the same article, lane, conveyor and stage
            // blocks abandoning.
            Abandonable = CurrentValue.CanBeAbadoned & !_reproducibilityAuditService.AuditRecordExists(CurrentValue.TestId.ArticleId,
                                                                                                        CurrentValue.TestId.LaneNumber,
                                                                                                        CurrentValue.TestId.ConveyorNumber,
                                                                                                        CurrentValue.TestId.Stage);
            // A completed test cannot be restarted here, but the automatic branch below can
            // re-enable it.
            Restartable = CurrentValue.CanBeRestarted && !CurrentValue.Completed;

            // LoadTestResultsEnabled and SendTestToAWIEnabled are assigned only for automatic
            // tests. For manual entry they keep whatever value they had before.
            if (!CurrentValue.Setup.IsManualEntry)
            {
                Abandonable = Abandonable && !CurrentValue.TestSentToAWI;
                // A test already sent to AWI stays restartable even when it is completed. For
                // example, Completed true and TestSentToAWI true gives false || true = true.
                Restartable = Restartable || CurrentValue.TestSentToAWI;
                LoadTestResultsEnabled = CurrentValue.TestSentToAWI;
                // Sending is offered only once, and not after any indication has been confirmed.
                SendTestToAWIEnabled = !CurrentValue.TestSentToAWI && !CurrentValue.Execution.Indications.Any(d => d.Confirmed);
            }

            return Task.CompletedTask;
        }

        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            // The null check lets this run with no errors. Other error properties leave the flag
            // unchanged, because this line never sets it back to true.
            if (validationErrors is not null && validationErrors.Any(x => x.PropertyName == nameof(CurrentValue.Setup.NumberOfRepeatingWeighings)))
            {
                SendTestToAWIEnabled = false;
            }

            return Task.CompletedTask;
        }


        public override bool Equals(object obj)
        {
            return Equals(obj as TestActionsState);
        }

        public bool Equals(TestActionsState other)
        {
            // Two states count as equal even when their LoadTestResultsEnabled or
            // SendTestToAWIEnabled differ.
            return other is not null &&
                   Abandonable == other.Abandonable &&
                   Restartable == other.Restartable;
        }

        public override int GetHashCode()
        {
            int hashCode = 174346147;
            hashCode = hashCode * -1521134295 + Abandonable.GetHashCode();
            hashCode = hashCode * -1521134295 + Restartable.GetHashCode();
            return hashCode;
        }
    }
}
