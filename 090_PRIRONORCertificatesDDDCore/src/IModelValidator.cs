/*
 * Declares a non-generic entry point for validating one entity or a parent-child pair, returning
 * Unit or an IValidationState.
 */
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core
{
    /// <summary>
    /// Provides available methods to execute <see cref="IModelValidator{TEntity}" />
    /// E.g.,
    /// a) <see cref="IModelValidator{T1, T2}" />
    /// b) <see cref="IModelValidator{T1}" />
    /// </summary>
    public interface IModelValidator
    {
        Task<Result<Unit, IValidationState>> Validate<T1, T2>(T1 parent, T2 child, CancellationToken cancellationToken);

        /// <summary>
        /// Each arity has an overload with contextName and one without, the same split as the
        /// factory's CreateValidator(contextName) and CreateAllValidators.
        /// </summary>
        Task<Result<Unit, IValidationState>> Validate<T1, T2>(T1 parent, T2 child, string contextName, CancellationToken cancellationToken);

        Task<Result<Unit, IValidationState>> Validate<T1>(T1 entity, CancellationToken cancellationToken);

        Task<Result<Unit, IValidationState>> Validate<T1>(T1 entity, string contextName, CancellationToken cancellationToken);
    }
}
