/*
 * Declares an object that exposes its current state and lets a new state be assigned to it.
 */
using System.Threading;

namespace NorreRo.Common.Domain.StateManager
{
    public interface IStatefulObject<in TObject, out TState> where TObject : IStatefulObject<TObject, TState>
    {
        TState CurrentState { get; }

        void SetState(IState<TObject, TState> state, CancellationToken cancellationToken);
    }
}
