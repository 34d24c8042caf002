using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.StateManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Common.Application
{
    /// <summary>
    /// Base class for state manager/evaluator.
    /// </summary>
    /// <typeparam name="TDto">Type of <see cref="DomainEntityDTO"/> object to evaluate and transform state.</typeparam>
    public abstract class StateManagerEvaluator<TDto> : IStateManager<TDto> where TDto : IStatefulObject<TDto, AbstractState<TDto>>
    {
        /// <summary>
        /// The history belongs to this instance, so a shared evaluator keeps one history for all
        /// the objects it processes.
        /// </summary>
        private readonly Stack<AbstractState<TDto>> _stateHistory = new Stack<AbstractState<TDto>>();

        /// <summary>
        /// Must be overriden to determine the correct state of the <see cref="DomainEntityDTO"/> object.
        /// </summary>
        ///  <param name="dto">DomainEntityDTO object to currently evaluate.</param>
        /// <param name="cancellationToken">Token for cancellation.</param>
        /// <returns>Object with correct state.</returns>
        public abstract Task<TDto> EvaluateObjectState(TDto dto, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Evaluates <see cref="DomainEntityDTO"/> object against given <see cref="state"/>.
        /// </summary>
        /// <param name="state">State object with DTO type.</param>
        /// <param name="cancellationToken">Token for cancellation.</param>
        /// <returns>Result of of evaluation.</returns>
        protected virtual async Task<TDto> EvaluateObjectState(AbstractState<TDto> state, CancellationToken cancellationToken)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // The state is evaluated before it is recorded and applied, so any failure thrown here
            // leaves the history unchanged.
            await state.EvaluateState(cancellationToken).ConfigureAwait(false);

            // Pushing the same state twice in a row is skipped; the object's Equals override
            // decides whether two states count as the same.
            if (!this._stateHistory.Any() || !state.Equals(this._stateHistory.Peek()))
            {
                this._stateHistory.Push(state);
            }

            // The state is applied to the object before the final evaluation hook runs.
            state.CurrentValue.SetState(state, cancellationToken);

            return await this.EvaluateObject(state.CurrentValue).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets cached state or <c>NULL</c> if there was no state evaluation.
        /// </summary>
        /// <returns>State.</returns>
        public AbstractState<TDto> GetPreviousState()
        {
            // Before any evaluation the result is null rather than an exception. Despite the name,
            // the result is the most recently pushed state.
            if (!this._stateHistory.Any())
            {
                return null;
            }

            return this._stateHistory.Peek();
        }

        /// <summary>
        /// This is an overridable hook that returns the object unchanged by default.
        /// </summary>
        public virtual Task<TDto> EvaluateObject(TDto dto)
        {
            return Task.FromResult(dto);
        }
    }
}
