/*
 * Clears the as-left correction-factor indication with the given Id on the correction factor for a
 * lane and conveyor. It builds the identity, loads the aggregate, asks it to clear the indication
 * and then saves it, returning Unit or the first validation failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.ClearCorrectionFactorIndicationAsLeft
{
    public class ClearCorrectionFactorIndicationAsLeftCommandHandler : IRequestHandler<ClearCorrectionFactorIndicationAsLeftCommand, Result<Unit, IValidationState>>
    {
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        public ClearCorrectionFactorIndicationAsLeftCommandHandler(ICorrectionFactorRepository correctionFactorRepository)
        {
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        }


        public async Task<Result<MediatR.Unit, IValidationState>> Handle(ClearCorrectionFactorIndicationAsLeftCommand request, CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request))).Bind(r => CorrectionFactorIdentity.Create(request.LaneNumber, request.ConveyorNumber))
             .Bind(id => _correctionFactorRepository.GetAsync(id, cancellationToken))
             .Check(cf => cf.ClearCorrectionFactorIndicationAsLeft(request.Id))
             .Bind(id => _correctionFactorRepository.AddOrUpdateElementAsync(id, cancellationToken)).ConfigureAwait(false);
        }
    }
}
