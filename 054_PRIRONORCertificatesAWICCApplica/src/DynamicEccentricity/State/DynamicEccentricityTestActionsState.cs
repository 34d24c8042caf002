/*
 * Works out which band-restart, send and load actions are available for a dynamic eccentricity
 * test from the current test data. EvaluateValidState first derives both restart flags from the
 * confirmed left and right indications. The LMDC branch can then widen those flags, and the USB
 * branch replaces them, so the order of the branches decides the final values. Any flag a branch
 * does not touch keeps the value it held before. Equality looks only at the two restart flags.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State
{
    public class DynamicEccentricityTestActionsState : ValidatableAbstractState<DynamicEccentricityTestDto>, IEquatable<DynamicEccentricityTestActionsState>
    {
        public bool CanRestartLeftBand { get; set; }

        public bool CanRestartRightBand { get; set; }

        public bool LoadLeftTestResultsEnabled { get; set; }

        public bool SendLeftTestToAWIEnabled { get; set; }

        public bool LoadRightTestResultsEnabled { get; set; }

        public bool SendRightTestToAWIEnabled { get; set; }

        public bool LoadLeftFromUSBIsEnabled { get; set; }

        public bool LoadRightFromUSBIsEnabled { get; set; }

        public DynamicEccentricityTestActionsState(DynamicEccentricityTestDto obj) : base(obj) { }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // A side can restart when it has a confirmed indication, the test is not completed,
            // and the other side is either all confirmed or all unconfirmed; an empty list passes
            // both checks. The ternary binds last, so when all that holds the result is IsLeftBand
            // itself, and a null IsLeftBand gives false. Example: left has one confirmed reading,
            // right is empty and IsLeftBand is true, so the result is true; with IsLeftBand false
            // the result is false.
            CanRestartLeftBand = (CurrentValue.Execution
                .LeftIndications.Any(d => d.State.ConfirmationState.Confirmed) && !CurrentValue.Completed)
                && (CurrentValue.Execution.RightIndications.All(d => !d.State.ConfirmationState.Confirmed)
                    || CurrentValue.Execution.RightIndications.All(d => d.State.ConfirmationState.Confirmed))
                && CurrentValue.IsLeftBand.HasValue
                ? CurrentValue.IsLeftBand.Value
                : false;

            // Mirror of the left rule, except that the result is the negation of IsLeftBand.
            CanRestartRightBand = (CurrentValue.Execution
                .RightIndications.Any(d => d.State.ConfirmationState.Confirmed) && !CurrentValue.Completed)
                && (CurrentValue.Execution.LeftIndications.All(d => !d.State.ConfirmationState.Confirmed)
                    || CurrentValue.Execution.LeftIndications.All(d => d.State.ConfirmationState.Confirmed))
                && CurrentValue.IsLeftBand.HasValue
                ? !CurrentValue.IsLeftBand.Value
                : false;

            if (CurrentValue.Setup.IsLMDCEntry)
            {
                // Left can be sent only while neither side has been sent and no left reading is
                // confirmed. Right can then be sent once every left reading is confirmed, which is
                // true for an empty list, and none of its own is.
                SendLeftTestToAWIEnabled = !CurrentValue.LeftTestSentToAWI
                    && !CurrentValue.RightTestSentToAWI
                    && !CurrentValue.Execution.LeftIndications.Any(d => d.State.ConfirmationState.Confirmed);

                SendRightTestToAWIEnabled = !CurrentValue.RightTestSentToAWI
                    && CurrentValue.Execution.LeftIndications.All(d => d.State.ConfirmationState.Confirmed)
                    && !CurrentValue.Execution.RightIndications.Any(d => d.State.ConfirmationState.Confirmed);

                LoadLeftTestResultsEnabled = CurrentValue.LeftTestSentToAWI;
                LoadRightTestResultsEnabled = CurrentValue.RightTestSentToAWI;

                // Once a side has been sent, its restart becomes available even if the rule above
                // gave false.
                CanRestartLeftBand |= LoadLeftTestResultsEnabled;
                CanRestartRightBand |= LoadRightTestResultsEnabled;
            }
            
            if (CurrentValue.Setup.IsUSBEntry)
            {
                // USB loading is offered for a side only while none of that side's readings is
                // confirmed.
                LoadLeftFromUSBIsEnabled = CurrentValue.Execution.LeftIndications.All(d => !d.State.ConfirmationState.Confirmed);

                LoadRightFromUSBIsEnabled = CurrentValue.Execution.RightIndications.All(d => !d.State.ConfirmationState.Confirmed);

                // Overwrites the restart flags set above and drops the IsLeftBand and other-side
                // checks, so when both entry kinds are set, this branch decides restart.
                CanRestartLeftBand = CurrentValue.Execution.LeftIndications.Any(d => d.State.ConfirmationState.Confirmed)
                    && !CurrentValue.Completed;

                CanRestartRightBand = CurrentValue.Execution.RightIndications.Any(d => d.State.ConfirmationState.Confirmed)
                    && !CurrentValue.Completed;
            }

            return Task.CompletedTask;
        }

        public override bool Equals(object obj) => Equals(obj as DynamicEccentricityTestActionsState);

        /// <summary>
        /// The send and load flags take no part in equality, and GetHashCode combines the same two
        /// restart flags.
        /// </summary>
        public bool Equals(DynamicEccentricityTestActionsState other)
            => other != null && CanRestartLeftBand == other.CanRestartLeftBand && CanRestartRightBand == other.CanRestartRightBand;

        public override int GetHashCode()
        {
            int hashCode = 174346147;
            hashCode = hashCode * -1521134295 + CanRestartLeftBand.GetHashCode();
            return hashCode * -1521134295 + CanRestartRightBand.GetHashCode();
        }
    }
}
