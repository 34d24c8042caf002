/*
 * Base stateful object that stores the state given to it; the interface method forwards to a
 * protected SetState, so outside code can set state only through the interface.
 */
using System.Threading;

namespace NorreRo.Common.Domain.StateManager
{
    public abstract class StatefulObject<TState> : IStatefulObject<StatefulObject<TState>, TState>
        where TState : IState<StatefulObject<TState>, TState>
    {
        public TState CurrentState { get; private set; }

        /// <summary>
        /// The cast throws InvalidCastException when the state is not a TState, and the token is
        /// not used.
        /// </summary>
        protected void SetState(IState<StatefulObject<TState>, TState> state, CancellationToken cancellationToken) => CurrentState = (TState)state;

        void IStatefulObject<StatefulObject<TState>, TState>.SetState(IState<StatefulObject<TState>, TState> state, CancellationToken cancellationToken) => SetState(state, cancellationToken);
    }
}
