/*
 * Declares an async validator for a parent and child pair.
 */
namespace PRIRONOR.Certificates.DDD.Core
{
    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Both parameters are contravariant, so a validator written for base types can stand in for
    /// derived ones.
    /// </summary>
    public interface IModelValidator<in T1, in T2>
    {
        Task<Result<Unit, IValidationState>> Validate(T1 parent, T2 child, CancellationToken cancellationToken);
    }
}
