/*
 * Records the indication "as left" on an existing correction factor, found by lane and conveyor
 * number, and saves it. The steps form a validation result chain. An invalid identity, a failed
 * lookup, or a failure from the aggregate method stops the chain before anything is saved.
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


namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.FillCorrectionFactorIndicationAsLeft
{
    public class FillCorrectionFactorIndicationAsLeftCommandHandler : IRequestHandler<FillCorrectionFactorIndicationAsLeftCommand, Result<Unit, IValidationState>>
    {
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        /// <summary>
        /// A missing repository throws here, when the handler is built.
        /// </summary>
        public FillCorrectionFactorIndicationAsLeftCommandHandler(ICorrectionFactorRepository correctionFactorRepository)
        {
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(FillCorrectionFactorIndicationAsLeftCommand request, CancellationToken cancellationToken)
        {
            // Unlike the create handler, nothing is created here when the lookup finds nothing.
            // Check keeps the loaded correction factor as the value if
            // FillCorrectionFactorIndicationAsLeft succeeds, so the lambda parameter named id in
            // the last Bind holds that aggregate, not an identity.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                 .Bind(_ => CorrectionFactorIdentity.Create(request!.LaneNumber, request!.ConveyorNumber))
                 .Bind(id => _correctionFactorRepository
                     .GetAsync(id, cancellationToken))
                 .Check(cf => cf.FillCorrectionFactorIndicationAsLeft(request!.Id))
                 .Bind(id => _correctionFactorRepository
                     .AddOrUpdateElementAsync(id, cancellationToken))
                 .ConfigureAwait(false);
        }
    }
}
