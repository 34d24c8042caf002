/*
 * Updates the verification code of one correction factor, found by lane and conveyor number, and
 * saves the change through the repository. The request is lifted into a validation result, turned
 * into an identity, loaded, changed and written back. Each step runs only if the one before it
 * succeeded. The first failure, as an IValidationState, becomes the handler's result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateVerificationCode
{
    public class UpdateCorrectionFactorVerificationCodeCommandHandler : IRequestHandler<UpdateCorrectionFactorVerificationCodeCommand, Result<Unit, IValidationState>>
    {
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        public UpdateCorrectionFactorVerificationCodeCommandHandler(ICorrectionFactorRepository correctionFactorRepository)
        {
            // Failing here, at construction, keeps Handle from ever running without a repository.
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(UpdateCorrectionFactorVerificationCodeCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure. Check keeps the
            // loaded correction factor when UpdateVerificationCode succeeds, so the saved entity
            // is the one that was changed. If the update fails, that error is returned and nothing
            // is saved.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(_ => CorrectionFactorIdentity.Create(request.LaneNumber, request.ConveyorNumber))
                .Bind(async id => await (await _correctionFactorRepository.GetAsync(id, cancellationToken))
                    .Check(cf => cf.UpdateVerificationCode(request.VerificationCode))
                    .Bind(a => _correctionFactorRepository.AddOrUpdateElementAsync(a, cancellationToken, true)))
                    .ConfigureAwait(false);
        }

    }
}
