/*
 * Works out which actions the test screen offers for the current repeatability test: restarting
 * it, loading its results and sending it to AWI. EvaluateValidState recomputes these flags from
 * CurrentValue. Equality compares only the three flags, so two states built on different tests are
 * equal when their offered actions match.
 */
using System;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetTestExists;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State
{
    public class StaticRepeatabilityTestActionsState :
        ValidatableAbstractState<StaticRepeatabilityDto>,
        IEquatable<StaticRepeatabilityTestActionsState>
    {
        public bool Restartable { get; private set; }
        public bool LoadTestResultsEnabled { get; private set; }
        public bool SendTestToAWIEnabled { get; private set; }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // At first a restart is allowed only when at least one indication is confirmed and the
            // test is not completed.
            Restartable =
                CurrentValue.Execution.Indications.Any(
                    d => d.State.ConfirmationState.Confirmed) &&
                !CurrentValue.IsCompleted;

            // Manual entries skip this block, so LoadTestResultsEnabled and SendTestToAWIEnabled
            // keep their earlier values, which are false on a new instance.
            if (!CurrentValue.IsManualEntry)
            {
                // A test already sent to AWI can be restarted even when it is completed or has no
                // confirmed indication. For example, a test that was sent, is completed and has
                // none confirmed gives Restartable true, load true and send false.
                Restartable = Restartable || CurrentValue.TestSentToAWI;
                LoadTestResultsEnabled = CurrentValue.TestSentToAWI;
                // Sending is offered only while the test has not been sent and no indication is
                // confirmed.
                SendTestToAWIEnabled = !CurrentValue.TestSentToAWI &&
                                       !CurrentValue.Execution.Indications.Any(
                                           d => d.State.ConfirmationState.Confirmed);
            }

            return Task.CompletedTask;
        }

        public StaticRepeatabilityTestActionsState(StaticRepeatabilityDto obj) : base(obj)
        {
        }

        #region Equality members

        public override bool Equals(object obj)
        {
            return Equals(obj as StaticRepeatabilityTestActionsState);
        }

        public bool Equals(StaticRepeatabilityTestActionsState other)
        {
            return other is not null &&
                   Restartable == other.Restartable &&
                   SendTestToAWIEnabled == other.SendTestToAWIEnabled &&
                   LoadTestResultsEnabled == other.LoadTestResultsEnabled;
        }

        /// <summary>
        /// Hashes the same three flags that Equals compares, so equal states share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 174346147;
            hashCode = hashCode * -1521134295 + SendTestToAWIEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + LoadTestResultsEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + Restartable.GetHashCode();
            return hashCode;
        }

        #endregion
    }
}
