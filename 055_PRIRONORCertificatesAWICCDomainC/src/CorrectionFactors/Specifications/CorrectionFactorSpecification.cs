using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Specifications
{
    /// <summary>
    /// The correction factor of a lane and conveyor as the screen holds it, checked for the certificate's current
    /// stage against the device's capacity and correction factor type.
    /// </summary>
    public class CorrectionFactorSpecification : ISpecification<CorrectionFactorCandidate>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public CorrectionFactorSpecification(ICertificateRepository certificateRepository, IDeviceSettingsService deviceSettingsService)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        /// <inheritdoc />
        public Result<Unit, IValidationState> IsSatisfiedBy(CorrectionFactorCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            var certificate = _certificateRepository.GetAsync(CancellationToken.None).GetAwaiter().GetResult();
            if (certificate.IsFailure)
                return certificate.AsUnit();

            var settings = _deviceSettingsService.GetDeviceSettings(CancellationToken.None).GetAwaiter().GetResult();
            return CorrectionFactor.Validate(candidate, settings.MaxCapacity, certificate.Value.Stages.Current.Name, settings.CorrectionFactorType);
        }
    }
}
