/*
 * Computes the dynamic calibration result for the certificate test identified by a command's
 * state. The handler loads that test's stored calibration, or creates one matching the certificate
 * device's automatic weighing type, and saves it. It then dispatches on the calibration's concrete
 * type to a catchweigher or checkweigher routine. Each routine requires the repeatability test and
 * looks up the eccentricity test through a maybe-returning call, then lets the calibration
 * calculate its own result with the eccentricity results service.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Contracts;
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System.Threading;
using System.Threading.Tasks;


namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicCalibrations.Commands.CalculateCalibrationResult
{
    public sealed class CalculateCalibrationResultCommandHandler : IRequestHandler<CalculateCalibrationResultCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository               _certificate;
        private readonly IDynamicRepeatabilityTestRepository  _repeatability;
        private readonly IDynamicEccentricityTestRepository   _eccentricity;
        private readonly IDynamicCalibrationRepository _repository;
        private readonly IDynamicEccentricityResultsService   _results;

        /// <summary>
        /// Every dependency is mandatory; a null one throws here rather than surfacing later inside
        /// Handle.
        /// </summary>
        public CalculateCalibrationResultCommandHandler(
            ICertificateRepository certificate,
            IDynamicRepeatabilityTestRepository repeatability,
            IDynamicEccentricityTestRepository eccentricity,
            IDynamicCalibrationRepository repository,
            IDynamicEccentricityResultsService results)
        {
            _certificate    = certificate    ?? throw new ArgumentNullException(nameof(certificate));
            _repeatability  = repeatability  ?? throw new ArgumentNullException(nameof(repeatability));
            _eccentricity   = eccentricity   ?? throw new ArgumentNullException(nameof(eccentricity));
            _repository     = repository     ?? throw new ArgumentNullException(nameof(repository));
            _results        = results        ?? throw new ArgumentNullException(nameof(results));
        }
        public async Task<Result<Unit, IValidationState>> Handle(
            CalculateCalibrationResultCommand request,
            CancellationToken           cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Check runs the inner chain only for its success or failure, so the carried value
            // stays the test id until AsUnit drops it; a failed ToTestId skips all later steps.
            return await request.State.ToTestId()
                .Check(id =>
                    _repository.GetAsMaybeAsync(id, cancellationToken)
                    .Map(maybe => maybe.Match(
                        calibration => Task.FromResult(calibration),
                        () => GetCalibration(id, cancellationToken)
                        ))
                    .CheckIf(calibration => calibration != null, calibration => _repository.AddOrUpdateElementAsync(calibration, cancellationToken))
                    .CheckIf(calibration => calibration != null, 
                        calibration => calibration switch
                        {
                            DynamicCatchweigherCalibration catchW   => CalculateCatchweigherResult (id, catchW, cancellationToken),
                            DynamicCheckweigherCalibration checkW   => CalculateCheckweigherResult (id, checkW, cancellationToken),
                            _                                       => Task.FromResult(ValidationStateBuilder.Pure())
                        })
                        )
                        .AsUnit()
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Catchweigher calibrations receive only the observed error from the repeatability
        /// results.
        /// </summary>
        private Task<Result<Unit, IValidationState>> CalculateCatchweigherResult(
            CertificateTestId id,
            DynamicCatchweigherCalibration catchW,
            CancellationToken cancellationToken)
            => ValidationStateBuilder.Pure()
                .Bind (_ => _repeatability.GetAsync(key: id, cancellationToken:cancellationToken))
                .Check(rep =>
                    _eccentricity.GetAsMaybeAsync(key: id, cancellationToken: cancellationToken)
                    .Check(ecc => catchW.CalculateCalibrationResult(observedError: rep.Results.ObservedError, ecc: ecc, service: _results)))
                .AsUnit();

        /// <summary>
        /// Unlike the catchweigher path, the checkweigher calibration receives the full
        /// repeatability results object.
        /// </summary>
        private Task<Result<Unit, IValidationState>> CalculateCheckweigherResult(
            CertificateTestId id,
            DynamicCheckweigherCalibration checkW,
            CancellationToken cancellationToken)
            => ValidationStateBuilder.Pure()
                .Bind(_ => _repeatability.GetAsync(key: id, cancellationToken: cancellationToken))
                .Check(rep =>
                    _eccentricity.GetAsMaybeAsync(key: id, cancellationToken: cancellationToken)
                    .Check(ecc => checkW.CalculateCalibrationResult(results: rep.Results, ecc: ecc, service: _results)))
                .AsUnit();

        /// <summary>
        /// Builds a fresh calibration from the certificate's device type, returning null when the
        /// type is neither catchweigher nor checkweigher.
        /// </summary>
        private Task<DynamicCalibration> GetCalibration(CertificateTestId id, CancellationToken cancellationToken)
            => _certificate.GetAsync(cancellationToken: cancellationToken)
            .Map(certificate => certificate.Device.AutomaticWeighingType switch
            {
                _ when certificate.Device.AutomaticWeighingType == AutomaticWeighingType.Catchweigher   => (DynamicCalibration)DynamicCatchweigherCalibration.Create(id),
                _ when certificate.Device.AutomaticWeighingType == AutomaticWeighingType.Checkweigher   => DynamicCheckweigherCalibration.Create(id),
                _ => null
            })
            .Finally(result => result.IsSuccess ? result.Value : null);

    }
}
