/*
 * Base validatable object that stores the state assigned to it; the interface method forwards to
 * the protected SetState and drops the cancellation token.
 */
using System.Threading;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Domain.StateManager
{
    public abstract class ValidatableStatefulObject<TState> : IValidatableStatefulObject<ValidatableStatefulObject<TState>, TState>
        where TState : IValidatableState<ValidatableStatefulObject<TState>, TState>
    {
        public TState CurrentState { get; private set; }

        /// <summary>
        /// The cast throws InvalidCastException when the given state is not a TState.
        /// </summary>
        protected void SetState(IValidatableState<ValidatableStatefulObject<TState>, TState> state) => CurrentState = (TState)state;

        void IValidatableStatefulObject<ValidatableStatefulObject<TState>, TState>.SetState(IValidatableState<ValidatableStatefulObject<TState>, TState> state, CancellationToken cancellationToken) => SetState(state);
    }
}
