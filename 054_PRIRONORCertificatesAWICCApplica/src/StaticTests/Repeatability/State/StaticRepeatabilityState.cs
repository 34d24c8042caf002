/*
 * Builds the state of a whole static repeatability test from three sub-states, for setup,
 * execution and actions, all built on the same dto and registered with the base. The setup state
 * also gets the request courier and the previous state's AsFoundExists value, so that value
 * carries from one evaluation into the next. For an invalid test, the valid evaluation runs first
 * and the base invalid handling then applies the errors.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using NorreRo.Common.Domain.StateManager;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State
{
    public class StaticRepeatabilityState : ValidatableAbstractState<StaticRepeatabilityDto>
    {
        public StaticRepeatabilityState(
            StaticRepeatabilityDto obj, 
            IRequestCourier requestCourier,
            StaticRepeatabilityState previousState) : base(obj)
        {
            // On the first evaluation there is no previous state, and the null-conditional passes
            // null instead of throwing.
            SetupState = new StaticRepeatabilityTestSetupState(obj, requestCourier, previousState?.SetupState.AsFoundExists);
            ExecutionState = new StaticRepeatabilityTestExecutionState(obj);
            ActionsState = new StaticRepeatabilityTestActionsState(obj);

            RegisterStates(SetupState, ExecutionState, ActionsState);
        }

        public StaticRepeatabilityTestSetupState SetupState { get; }

        public StaticRepeatabilityTestExecutionState ExecutionState { get; }

        public StaticRepeatabilityTestActionsState ActionsState { get; }

        /// <summary>
        /// An invalid test is first evaluated as a valid one, then its errors switch off what they name (a
        /// refused load switches off the readings): its load stays open to mend it.
        /// </summary>
        public override async Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            // The errors must be applied after the valid pass, so they can switch parts off on top
            // of the baseline that the valid pass has just set.
            await EvaluateValidState(cancellationToken).ConfigureAwait(false);
            await base.EvaluateInvalidState(validationErrors, cancellationToken).ConfigureAwait(false);
        }
    }
}
