/*
 * Base state that keeps the object it belongs to and does nothing on evaluation unless a subclass
 * overrides EvaluateState; the default returns an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Common.Domain.StateManager
{
    public abstract class AbstractState<TObject> : IState<TObject, AbstractState<TObject>> where TObject : IStatefulObject<TObject, AbstractState<TObject>>
    {
        public TObject CurrentValue { get; }

        protected AbstractState(TObject obj) => CurrentValue = obj;

        public virtual Task EvaluateState(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
