using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Common.Application
{
    /// <summary>
    /// <inheritdoc cref="StateManagerEvaluator{TDto}" />
    /// </summary>
    /// <typeparam name="TDto">Type of <see cref="DomainEntityDTO"/> object to evaluate and transform state.</typeparam>
    public abstract class ValidatableStateManagerEvaluator<TDto> : IValidatableStateManager<TDto>
        where TDto : class, IValidatableStatefulObject<TDto, ValidatableAbstractState<TDto>>, new()
    {
        private readonly IDataValidator<TDto> _dataValidator;
        private readonly Stack<ValidatableAbstractState<TDto>> _stateHistory = new Stack<ValidatableAbstractState<TDto>>();

        /// <summary>
        /// Must be overriden to determine the correct state of the <see cref="DomainEntityDTO"/> object.
        /// </summary>
        ///  <param name="dto">DomainEntityDTO object to validate and evaluate its state.</param>
        /// <param name="cancellationToken">Token for cancellation.</param>
        /// <returns>Validation result.</returns>
        public abstract Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(TDto dto, CancellationToken cancellationToken);

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidatableStateManagerEvaluator{TDto}"/> class.
        /// </summary>
        /// <param name="validator">The data validator.</param>
        protected ValidatableStateManagerEvaluator(IDataValidator<TDto> validator)
        {
            this._dataValidator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        /// <summary>
        /// Evaluates <see cref="DomainEntityDTO"/> object against given <see cref="state"/>.
        /// </summary>
        /// <param name="state">State object with DTO type.</param>
        /// <param name="cancellationToken">Token for cancellation.</param>
        /// <returns>Result of validation.</returns>
        protected virtual async Task<Result<Unit, IValidationState>> EvaluateObjectState(ValidatableAbstractState<TDto> state, CancellationToken cancellationToken)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            //Result is not checked here, because only change the state of the object.
            Result<Unit, IValidationState> validationResult = await this._dataValidator.ValidateAsync(state.CurrentValue, cancellationToken).ConfigureAwait(false);

            // A valid result is evaluated first; SetState and EvaluateObject then run whatever the
            // validation outcome was, and both evaluations are awaited. Then an invalid result gets its
            // errors passed to EvaluateInvalidState.
            var evaluated = (await validationResult.Tap(() => state.EvaluateValidState(cancellationToken)).ConfigureAwait(false))
                .Finally(() =>
                {
                    state.CurrentValue.SetState(state, cancellationToken);
                });
            await this.EvaluateObject(state.CurrentValue).ConfigureAwait(false);
            await evaluated.TapError((IValidationState err) => state.EvaluateInvalidState(err.ToErrors(), cancellationToken)).ConfigureAwait(false);

            // The state is recorded after validation and application, and it is skipped when it
            // equals the state currently on top of the history.
            if (!this._stateHistory.Any() || !state.Equals(this._stateHistory.Peek()))
            {
                this._stateHistory.Push(state);
            }

            // The validation result goes back to the caller unchanged, whether validation passed
            // or failed.
            return validationResult;
        }

        /// <summary>
        /// Gets cached state or <c>NULL</c> if there was no state evaluation.
        /// </summary>
        /// <returns>State.</returns>
        public ValidatableAbstractState<TDto> GetPreviousState()
        {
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
