using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Common.Application
{
    /// <summary>
    /// Gives an object back with the state that its data calls for.
    /// </summary>
    public interface IStateManager<TDto>
    {
        Task<TDto> EvaluateObjectState(TDto dto, CancellationToken cancellationToken = default(CancellationToken));
    }

    /// <summary>
    /// Validates an object and moves it to the state that the validation result calls for.
    /// </summary>
    public interface IValidatableStateManager<TDto>
    {
        Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(TDto dto, CancellationToken cancellationToken = default(CancellationToken));
    }

    /// <summary>
    /// A state manager that can also move an object to the state that given validation errors
    /// call for.
    /// </summary>
    public interface IValidationStateManager<TDto> : IStateManager<TDto>
    {
        Task<TDto> EvaluateObjectState(TDto dto, ValidationErrorCollection errors, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Typed factory (Windsor) that a module registers for its state managers; it declares no
    /// member because nothing asks it for one yet.
    /// </summary>
    public interface IStateManagerFactory
    {
    }
}
