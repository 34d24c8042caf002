/*
 * Recalculates whether the certificate's ambient temperature range exceeds the allowed value, then
 * saves the certificate. Handle loads the certificate and reads the current ambient temperature.
 * It passes the temperature difference and the project settings to the certificate, then persists
 * it. A validation failure at any step stops the chain before saving.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using CheckResult = CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.SetTemperatureExceedAvailableRange
{
    public class SetTemperatureExceedAvailableRangeCommandHandler :
        IRequestHandler<SetTemperatureExceedAvailableRangeCommand, Result<Unit, IValidationState>>
    {
        private readonly IAmbientTemperatureRepository _temperatureRepository;
        private readonly ICertificateRepository _certificateRepository;
        private readonly IAwiccProjectSettings _settings;

        /// <summary>
        /// All three dependencies are required; a null argument throws ArgumentNullException at
        /// construction rather than failing later inside Handle.
        /// </summary>
        public SetTemperatureExceedAvailableRangeCommandHandler(IAmbientTemperatureRepository temperatureRepository,
            ICertificateRepository certificateRepository, IAwiccProjectSettings settings)
        {
            _temperatureRepository = temperatureRepository ??
                                     throw new ArgumentNullException(nameof(temperatureRepository));
            
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));

            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetTemperatureExceedAvailableRangeCommand request,
            CancellationToken cancellationToken)
        {
            // Check runs its step only on success and passes the original certificate on, so a
            // failed load skips every later step. A missing temperature or a missing difference
            // yields a pure success, so the certificate is left unchanged but is still saved.
            // AsUnit drops the certificate, so the caller sees only success or the validation
            // state.
            return await _certificateRepository.GetAsync(cancellationToken)
                .Check(async cert =>
                        (await _temperatureRepository.GetTemperatureAsync(cancellationToken).ConfigureAwait(false))
                        .Match(temp => temp.GetTemperatureDifference()
                                .Match(diff => cert.SetTemperatureRangeExceedsAvailableValue(diff, _settings),
                                    () => ValidationStateBuilder.Pure()),
                            () => ValidationStateBuilder.Pure())
                ).Check(x => _certificateRepository.AddOrUpdateAsync(x, cancellationToken))
                .AsUnit().ConfigureAwait(false);
        }
    }
}
