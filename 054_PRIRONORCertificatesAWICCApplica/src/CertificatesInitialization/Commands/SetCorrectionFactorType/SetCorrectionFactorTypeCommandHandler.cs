/*
 * Sets the correction factor type on the stored certificate. The handler loads the certificate,
 * calls SetCorrectionFactorType with the command's value and saves it back, as one chain of Result
 * steps whose first failure becomes the returned validation error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using AsUnitHelper = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetCorrectionFactorType
{
    public class SetCorrectionFactorTypeCommandHandler : IRequestHandler<SetCorrectionFactorTypeCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetCorrectionFactorTypeCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException("certificateRepository");
        }

        public Task<Result<Unit, IValidationState>> Handle(SetCorrectionFactorTypeCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            // Check passes the same certificate on after a successful step, so the save can sit at
            // the top level of the chain. It is reached only when the setter succeeded.
            return _certificateRepository.GetAsync(cancellationToken)
                .Check(cert => cert.SetCorrectionFactorType(request.CorrectionFactorType))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken, true, false))
                .AsUnit();
        }
    }
}
