/*
 * Handles the internal memo command by checking only that the request is not null, then returning
 * the result of ValidationStateBuilder.Zero(). No repository, unit of work or event is involved.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;

namespace PRIRONOR.Certificates.AWICC.Application.Customer.Commands.Handlers
{
    public class SetCustomerInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>>
    {
        private readonly IMediator _mediator;
        public SetCustomerInternalMemoCommandHandler(IMediator mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetInternalMemoCommand request,
            CancellationToken cancellationToken)
        {
            if(request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The method is not async, so the result is wrapped in a completed task.
            return Task.FromResult(ValidationStateBuilder.Zero());
        }
    }
}
