/*
 * Adapts IMediator to IRequestCourier by passing notifications and requests straight through, and
 * gives callers a Result<TResponse, IValidationState> for any request. When a request implements
 * IRequest<Result<..., IValidationState>>, the compiler picks the more specific second Send
 * overload. That overload also turns validation, domain-model and argument exceptions into failed
 * results, so a CommandValidationException thrown by ValidationBehavior or ValidationPreprocessor
 * reaches the caller as errors instead of a throw. Publish, SendCommand and the first Send
 * overload let every exception propagate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Application.Base
{
    public class MediatorRequestCourier : IRequestCourier
    {
        private readonly IMediator _mediator;
        public MediatorRequestCourier(IMediator mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }
        public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default(CancellationToken)) where TNotification : INotification
        {
            return _mediator.Publish(notification, cancellationToken);
        }
        /// <summary>
        /// For requests without a validation-state response the handler's value is wrapped in a success.
        /// </summary>
        public async Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Exceptions from the pipeline or handler are not caught here and propagate to the
            // caller.
            return ValidationStateBuilder.Pure(await _mediator.Send(request, cancellationToken).ConfigureAwait(false));
        }
        public Task<TResponse> SendCommand<TCommand, TResponse>(TCommand command, CancellationToken cancellationToken = default(CancellationToken))
            where TCommand : IRequest<TResponse>
        {
            // Returns the handler's response as is; callers must name both type arguments, because
            // C# does not infer TResponse from the constraint on TCommand.
            return _mediator.Send(command, cancellationToken);
        }
        public async Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<Result<TResponse, IValidationState>> request, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                return await _mediator.Send(request, cancellationToken).ConfigureAwait(false);
            }
            catch (CommandValidationException err)
            {
                // Each catch returns a result built from ValidationStateBuilder.Zero with the
                // exception's errors appended.
                return ValidationStateBuilder.Zero<TResponse>()
                    .AppendErrors(err.Errors);
            }
            catch (DomainModelException err)
            {
                return ValidationStateBuilder.Zero<TResponse>()
                    .AppendErrors(err.Errors);
            }
            catch (System.ArgumentException err)
            {
                // ArgumentException has no error list, so one error is built from its Source and
                // Message; ArgumentNullException and ArgumentOutOfRangeException derive from it
                // and are caught here too.
                return ValidationStateBuilder.Zero<TResponse>()
                    .AppendError(ValidationError.Error(err.Source, err.Message));
            }
        }
    }
}
