/*
 * Decides whether the execution (weighing entry) part of a dynamic reproducibility test can be
 * edited. Valid evaluation enables it for unfinished, manually entered tests. Invalid evaluation
 * disables it on the minimum-count or maximum-test errors and otherwise leaves it as it was.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.StateManager;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State
{
    public class TestExecutionState : ValidatableAbstractState<DynamicReproducibilityTestDto>, IEquatable<TestExecutionState>
    {
        private readonly IDynamicNumberOfWeighingsService _weighingsService;
        public bool Enabled { get; private set; }

        public TestExecutionState(DynamicReproducibilityTestDto obj, IDynamicNumberOfWeighingsService weighingsService) : base(obj)
        {
            _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
        }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // Automatic tests never get an editable execution section from this line, whatever
            // their completion state.
            Enabled = !CurrentValue.Completed && CurrentValue.Setup.IsManualEntry;

            return Task.CompletedTask;
        }

        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            // Unlike TestActionsState, this does not check validationErrors for null.
            if (validationErrors.Any(c => c.ErrorCode == "tests.min.count" || c.ErrorCode == "MaxTestError"))
            {
                Enabled = false;
            }

            return Task.CompletedTask;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TestExecutionState);
        }

        public bool Equals(TestExecutionState other)
        {
            // Only Enabled takes part in equality, matching GetHashCode.
            return other is not null &&
                   Enabled == other.Enabled;
        }

        public override int GetHashCode()
        {
            return -1711725586 + Enabled.GetHashCode();
        }
    }
}
