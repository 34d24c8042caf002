/*
 * Applies a new configured speed to the stored certificate. The certificate is loaded from the
 * repository, asked to update its configured speed, and written back. The steps are chained on a
 * Result, so a failed load or a rejected value is returned as the validation error and nothing is
 * saved.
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

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetConfiguredSpeed
{
    public class SetConfigureSpeedCommandHandler : IRequestHandler<SetConfigureSpeedCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificatesInitializationRepository;

        public SetConfigureSpeedCommandHandler(ICertificateRepository certificatesInitializationRepository)
        {
            _certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException("certificatesInitializationRepository");
        }

        public Task<Result<Unit, IValidationState>> Handle(SetConfigureSpeedCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            // The save sits inside the update's Check so it can use the loaded certificate. It
            // runs only when UpdateConfiguredSpeed succeeds, and AsUnit then drops the certificate
            // value from the result.
            return _certificatesInitializationRepository.GetAsync(cancellationToken)
                .Check(certificate => certificate.UpdateConfiguredSpeed(request.ConfiguredSpeedNotInSpeedUnits)
                    .Check(_ => _certificatesInitializationRepository.AddOrUpdateAsync(certificate, cancellationToken, true, false)))
                .AsUnit();
        }
    }
}
