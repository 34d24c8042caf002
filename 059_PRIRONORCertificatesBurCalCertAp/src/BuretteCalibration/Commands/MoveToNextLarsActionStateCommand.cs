/*
 * Advances a stored burette calibration to its next LARS action state and persists the change. The
 * handler loads the aggregate, lets it move to its next state, saves it and then dispatches the
 * domain events it collected, stopping at the first step that returns a failure.
 */
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands
{
    /// <summary>
    /// Command for moving the burette calibration to its next LARS action state
    /// </summary>
    public sealed record MoveToNextLarsActionStateCommand() : IRequest<Result<Unit, IValidationState>>;

    /// <summary>
    /// MoveToNextLARSActionStateCommand Handler
    /// </summary>
    public sealed class MoveToNextLarsActionStateCommandHandler : IRequestHandler<MoveToNextLarsActionStateCommand, Result<Unit, IValidationState>>
    {
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IBuretteCalibrationRepository _buretteCalibrationRepository;

        public MoveToNextLarsActionStateCommandHandler(IBuretteCalibrationRepository buretteCalibrationRepository, IDomainEventDispatcher domainEventDispatcher)
        {
            _buretteCalibrationRepository = buretteCalibrationRepository.ThrowIfNull(nameof(buretteCalibrationRepository));
            _domainEventDispatcher = domainEventDispatcher.ThrowIfNull(nameof(domainEventDispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(MoveToNextLarsActionStateCommand request, CancellationToken cancellationToken)
        {
            // The command carries no data, so this only rejects a null request.
            request.ThrowIfNull(nameof(request));

            // Check keeps the loaded aggregate as the chain value, so the same instance is saved
            // and its events dispatched. If MoveToNextState fails, nothing is saved, no event is
            // raised and that failure is returned as the result.
            return await _buretteCalibrationRepository.GetAsync(cancellationToken)
                    .Check(buretteCalibration => buretteCalibration.MoveToNextState())
                    .Check(buretteCalibration => _buretteCalibrationRepository.AddOrUpdateAsync(buretteCalibration, cancellationToken))
                    .Tap(buretteCalibration => _domainEventDispatcher.DispatchDomainEvents(buretteCalibration, cancellationToken))
                    .AsUnit()
                .ConfigureAwait(false);
        }
    }

}
