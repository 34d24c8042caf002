/*
 * Lets a validator implement only the asynchronous check, with a synchronous Validate that blocks
 * on it.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Application.Validation
{
    public abstract class BaseCommandValidator<T> : ICommandValidator<T>
    {
        public abstract Task<Result<Unit, IValidationState>> ValidateAsync(T context, CancellationToken cancellationToken);

        public Result<Unit, IValidationState> Validate(T context)
        {
            // Runs with no cancellation; GetResult rethrows the validator's own exception rather
            // than an AggregateException.
            return ValidateAsync(context, CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
