using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core
{
    /// <summary>
    /// Validation of one entity without a cancellation token, as the domain models call it.
    /// </summary>
    public static class ModelValidatorExtensions
    {
        public static Task<Result<Unit, IValidationState>> Validate<T1>(this IModelValidator validator, T1 entity) =>
            validator.Validate(entity, CancellationToken.None);
    }
}
