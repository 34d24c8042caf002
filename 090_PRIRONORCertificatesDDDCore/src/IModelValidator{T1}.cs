/*
 * Declares an async validator for one entity.
 */
namespace PRIRONOR.Certificates.DDD.Core
{
    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Because T1 is contravariant, a validator for a base type is assignable where a derived type
    /// is expected.
    /// </summary>
    public interface IModelValidator<in T1>

    {
        Task<Result<Unit, IValidationState>> Validate(T1 entity, CancellationToken cancellationToken);
    }
}
