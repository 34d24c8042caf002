/*
 * Declares a state bound to its stateful object that is evaluated asynchronously with a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Common.Domain.StateManager
{
    public interface IState<out TObject, in TState> where TObject : IStatefulObject<TObject, TState>
    {
        TObject CurrentValue { get; }

        Task EvaluateState(CancellationToken cancellationToken);
    }
}
