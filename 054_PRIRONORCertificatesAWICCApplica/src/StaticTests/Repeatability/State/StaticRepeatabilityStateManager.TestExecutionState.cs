/*
 * Decides whether test execution input is enabled. Valid data enables it only for a manual-entry
 * test that is not completed, and some kinds of validation error switch it off again. Equality and
 * hashing look only at Enabled.
 */
using System;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State
{
    public class StaticRepeatabilityTestExecutionState :
        ValidatableAbstractState<StaticRepeatabilityDto>,
        IEquatable<StaticRepeatabilityTestExecutionState>
    {
        public bool Enabled { get; private set; }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // Both operands are bools, so the non-short-circuit & gives the same result as &&. A
            // manual test that is not completed yields true, and a completed test yields false.
            Enabled = !CurrentValue.IsCompleted & CurrentValue.IsManualEntry;
            return Task.CompletedTask;
        }

        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors,
            CancellationToken cancellationToken)
        {
            // Any error that the test-load or MPE filter matches forces Enabled off. A null
            // collection, or errors of other kinds, leave the value from the last valid evaluation
            // unchanged.
            if (validationErrors is not null
                && validationErrors.Any(x =>
                    StaticRepeatabilityStateManager.TestLoadErrorsFilter(x) ||
                    StaticRepeatabilityStateManager.MpeErrorsFilter(x)))
                Enabled = false;

            return Task.CompletedTask;
        }

        public StaticRepeatabilityTestExecutionState(StaticRepeatabilityDto obj) : base(obj)
        {
        }

        #region Equality members

        public override bool Equals(object obj)
        {
            return this.Equals(obj as StaticRepeatabilityTestExecutionState);
        }

        /// <summary>
        /// Only Enabled is compared, which matches the single flag used by GetHashCode.
        /// </summary>
        public bool Equals(StaticRepeatabilityTestExecutionState other)
        {
            return other is not null &&
                   Enabled == other.Enabled;
        }

        public override int GetHashCode()
        {
            return -1711725586 + Enabled.GetHashCode();
        }

        #endregion
    }
}
