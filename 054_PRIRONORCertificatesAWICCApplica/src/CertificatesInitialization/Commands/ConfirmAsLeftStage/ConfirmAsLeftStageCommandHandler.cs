/*
 * Handles the confirm-as-left-stage request by dispatching a stage-started event, then returning a
 * validation result; the request's contents are never read.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ConfirmAsLeftStage
{
    public class ConfirmAsLeftStageCommandHandler : IRequestHandler<ConfirmAsLeftStageCommand, Result<Unit, IValidationState>>
    {
        private readonly IApplicationEventDispatcher _dispatcher;

        public ConfirmAsLeftStageCommandHandler(IApplicationEventDispatcher dispatcher)
        {
            // A null dispatcher fails at construction rather than at the first Handle call.
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(ConfirmAsLeftStageCommand request, CancellationToken cancellationToken)
        {
            // Awaited before returning, so an exception from dispatch propagates instead of
            // becoming a validation result; the cancellation token isn't passed on.
            await _dispatcher.Dispatch(new AsLeftStageStartedEvent()).ConfigureAwait(false);

            return ValidationStateBuilder.Pure();
        }
    }
}
