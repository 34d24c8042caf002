/*
 * Abandons a performance verification through a MediatR request whose result is either Unit or an
 * IValidationState. The command carries no fields, so
 * IPerformanceVerificationRepository.RemoveAsync gets only the cancellation token, and what it
 * removes is decided inside the repository.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Commands.AbandonPerformanceVerification
{
    /// <summary>
    /// An empty record: sending it is the whole signal, and the Unit success value means nothing
    /// comes back.
    /// </summary>
    public sealed record AbandonPerformanceVerificationCommand : IRequest<Result<Unit, IValidationState>>
    {
    }

    public sealed class AbandonPerformanceVerificationCommandHandler :
        IRequestHandler<AbandonPerformanceVerificationCommand, Result<Unit, IValidationState>>
    {
        private readonly IPerformanceVerificationRepository _repository;

        public AbandonPerformanceVerificationCommandHandler(IPerformanceVerificationRepository repository)
        {
            // A missing repository fails here at construction rather than on the first Handle
            // call.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Handle(AbandonPerformanceVerificationCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a validation state.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
           }

            // Tap chains the removal onto the state from ValidationStateBuilder.Pure().
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context.
            return await ValidationStateBuilder.Pure()
                .Tap(() => _repository.RemoveAsync(cancellationToken))
                .ConfigureAwait(false);

        }
    }
}
