/*
 * Declares a state for a validatable object with separate asynchronous evaluations for the valid
 * case and for the invalid case, which receives the validation errors.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Domain.StateManager
{
    public interface IValidatableState<out TObject, in TState> where TObject : IValidatableStatefulObject<TObject, TState>
    {
        TObject CurrentValue { get; }

        Task EvaluateValidState(CancellationToken cancellationToken);

        Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken);
    }
}
