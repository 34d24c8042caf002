/*
 * Declares an object that exposes its current validatable state and accepts a new one with a
 * cancellation token.
 */
using System.Threading;

namespace NorreRo.Common.Domain.StateManager
{
    public interface IValidatableStatefulObject<in TObject, out TState> where TObject : IValidatableStatefulObject<TObject, TState>
    {
        TState CurrentState { get; }

        void SetState(IValidatableState<TObject, TState> state, CancellationToken cancellationToken);
    }
}
