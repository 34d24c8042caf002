/*
 * Declares how requests and notifications are dispatched, with each request answered by a Result
 * that holds either a response or an IValidationState. Implementers must supply Publish and both
 * Send overloads. RequestAsync, Submit and SendQueryAsync have default bodies that forward to
 * Send. SendCommand by default throws NotSupportedException naming the runtime type, so it works
 * only where an implementer overrides it.
 */
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System.Threading;
using MediatR;


using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Application.Base
{
    public interface IRequestCourier
    {
        Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default)
            where TNotification : INotification;

        /// <summary>
        /// For requests whose handler returns a bare TResponse, the implementer has to wrap that
        /// value in a Result.
        /// </summary>
        Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default);

        /// <summary>
        /// For requests whose handler already returns a Result; the return type keeps it unnested
        /// instead of giving Result&lt;Result&lt;...&gt;, IValidationState&gt;.
        /// </summary>
        Task<Result<TResponse, IValidationState>> Send<TResponse>(
            IRequest<Result<TResponse, IValidationState>> request,
            CancellationToken cancellationToken = default);

        // The names the screens of other modules give Send.
        Task<Result<TResponse, IValidationState>> RequestAsync<TResponse>(
            IRequest<Result<TResponse, IValidationState>> request, CancellationToken cancellationToken = default)
            => Send(request, cancellationToken);

        /// <summary>
        /// C# overload resolution binds this to the Result-typed Send, because its parameter type
        /// is more specific.
        /// </summary>
        Task<Result<TResponse, IValidationState>> Submit<TResponse>(
            IRequest<Result<TResponse, IValidationState>> request, CancellationToken cancellationToken = default)
            => Send(request, cancellationToken);

        /// <summary>
        /// TResponse occurs only in the constraint, so callers must give both type arguments
        /// explicitly.
        /// </summary>
        Task<Result<TResponse, IValidationState>> SendQueryAsync<TQuery, TResponse>(TQuery query, CancellationToken cancellationToken = default)
            where TQuery : IRequest<Result<TResponse, IValidationState>>
            => Send(query, cancellationToken);

        /// <summary>
        /// Sends a command and returns the handler's response as it is; only a courier over a
        /// mediator can do so.
        /// </summary>
        Task<TResponse> SendCommand<TCommand, TResponse>(TCommand command, CancellationToken cancellationToken = default)
            where TCommand : IRequest<TResponse>
            => throw new System.NotSupportedException(GetType().Name + " does not send commands");
    }
}
