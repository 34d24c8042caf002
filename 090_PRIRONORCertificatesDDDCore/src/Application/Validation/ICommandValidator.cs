namespace PRIRONOR.Certificates.DDD.Core.Application.Validation
{
    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// <see cref="ICommandValidator{T}" />
    /// Validates command <typeparamref name="T" />. Command - object holding data for initiating action.
    /// E.g.,
    /// a) Request from client
    /// b) Event data from service cluster
    /// </summary>
    public interface ICommandValidator<in T>
    {
        /// <summary>
        /// Validates command <param>context</param> synchronously
        /// </summary>
        Result<Unit, IValidationState> Validate(T context);

        /// <summary>
        /// Validates command <param>context</param> asynchronously
        /// </summary>
        Task<Result<Unit, IValidationState>> ValidateAsync(T context, CancellationToken cancellationToken);
    }
}
