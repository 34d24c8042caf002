namespace NorreRo.Common.Application
{
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Validates any object against the specifications registered for it, or for the candidate
    /// type it maps to.
    /// </summary>
    public interface IDataValidator
    {
        Task<Result<Unit, IValidationState>> ValidateAsync<TDto>(TDto dto, CancellationToken cancellationToken)
            where TDto : class, new();

        Task<Result<Unit, IValidationState>> ValidateAsync<TDto, TCandidate>(TDto dto, CancellationToken cancellationToken)
            where TDto : class, new()
            where TCandidate : class, new();
    }

    /// <summary>
    /// Validates objects of one given type.
    /// </summary>
    public interface IDataValidator<TDto>
    {
        Task<Result<Unit, IValidationState>> ValidateAsync(TDto dto, CancellationToken cancellationToken);
    }
}
