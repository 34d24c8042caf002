/*
 * Base validatable state that can hold child states and passes each evaluation on to them in the
 * order they were registered.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Domain.StateManager
{
    public abstract class ValidatableAbstractState<TObject> : IValidatableState<TObject, ValidatableAbstractState<TObject>>
        where TObject : IValidatableStatefulObject<TObject, ValidatableAbstractState<TObject>>
    {
        /// <summary>
        /// Stays null until RegisterStates runs, and until then an evaluation only returns a
        /// completed task.
        /// </summary>
        private IReadOnlyCollection<ValidatableAbstractState<TObject>> _states;
        public TObject CurrentValue { get; }

        /// <summary>
        /// Each call replaces the earlier children with a new list copied from the given states.
        /// </summary>
        protected void RegisterStates(params ValidatableAbstractState<TObject>[] states) => _states = new List<ValidatableAbstractState<TObject>>(states);

        protected ValidatableAbstractState(TObject obj) => CurrentValue = obj;

        public virtual Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // The children's tasks are not awaited, so the returned task is complete as soon as
            // every child has been called.
            _states?.ToList().ForEach(c => c.EvaluateValidState(cancellationToken));

            return Task.CompletedTask;
        }

        public virtual Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            _states?.ToList().ForEach(c => c.EvaluateInvalidState(validationErrors, cancellationToken));

            return Task.CompletedTask;
        }
    }
}
