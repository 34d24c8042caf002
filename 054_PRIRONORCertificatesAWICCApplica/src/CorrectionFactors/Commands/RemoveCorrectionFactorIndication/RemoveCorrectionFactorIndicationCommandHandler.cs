/*
 * Removes one indication from a stored correction factor and saves the factor again. The handler
 * builds the factor's identity from the request's lane and conveyor numbers, loads that aggregate,
 * asks it to drop the indication with the request's Id and then writes it back. Each step runs
 * only if the one before succeeded, and the first failure is what the caller gets.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.RemoveCorrectionFactorIndication
{
    public class RemoveCorrectionFactorIndicationCommandHandler : IRequestHandler<RemoveCorrectionFactorIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        public RemoveCorrectionFactorIndicationCommandHandler(ICorrectionFactorRepository correctionFactorRepository)
        {
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        }

        /// <summary>
        /// Check keeps the loaded aggregate as the value when the removal succeeds, so the save
        /// step receives the aggregate itself. A null request throws rather than becoming a
        /// validation failure.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(RemoveCorrectionFactorIndicationCommand request, CancellationToken cancellationToken) =>
            await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(_ => CorrectionFactorIdentity.Create(request.LaneNumber, request.ConveyorNumber))
                .Bind(id => _correctionFactorRepository.GetAsync(id, cancellationToken))
                .Check(cf => cf.RemoveCorrectionFactorIndication(request.Id))
                .Bind(id => _correctionFactorRepository.AddOrUpdateElementAsync(id, cancellationToken, true))
                .ConfigureAwait(false);
    }
}
