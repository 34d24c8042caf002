/*
 * Records right-side USB indication readings on a dynamic eccentricity test. It reads device
 * settings, maps the request's indication DTOs to candidates, builds the test id, loads the test
 * and applies the readings using the automatic device type and the results service. When the
 * readings are accepted, the test's domain events are dispatched and cleared. Then, accepted or
 * not, SendRightTestToAWI(false) is called on the loaded test and the test is saved, and a failed
 * save turns an otherwise successful result into a failure.
 */
using NorreRo.Common.Domain.Extensions;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetRightUSBData
{
    public class SetDynamicEccentricityRightUSBCommandHandler : IRequestHandler<SetDynamicEccentricityRightUSBCommand, Result<Unit, IValidationState>>
    {
        private IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private ITypeMapper _typeMapper;
        private IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        private IDeviceSettingsService _deviceSettingsService;

        public SetDynamicEccentricityRightUSBCommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository, ITypeMapper typeMapper, IDomainEventDispatcher domainEventDispatcher, IDynamicEccentricityResultsService dynamicEccentricityResultsService, IDeviceSettingsService deviceSettingsService)
        {
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ?? throw new ArgumentNullException(nameof(dynamicEccentricityResultsService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle( SetDynamicEccentricityRightUSBCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Device settings are read before the test id is validated, so this call is made even
            // for requests that end in a validation failure; its automatic device type is used
            // when the readings are applied.
            DeviceSettingsReadModel deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            var indicationsCandidate = _typeMapper.Map<IEnumerable<IndicationUSBDataDto>, IEnumerable<LMDCIndicationCandidate>>(request.Indications);
            
            // Despite the variable's name, this is only the test id built from the request; here
            // the raw stage goes straight to CertificateTestId.Create instead of being validated
            // separately.
            Result<CertificateTestId, IValidationState> quThreeDCalculationOutOfToleranceResult = CertificateTestId.Create(
                request.Stage, 
                request.ArticleId, 
                request.LaneNumber, 
                request.ConveyorNumber);

            // A bad id or a failed load ends here with that error, and nothing is saved. Domain
            // events are dispatched and cleared only when the readings were accepted, and before
            // the save, so a later save failure does not hold them back.
            return await quThreeDCalculationOutOfToleranceResult.Bind(async testId => await _dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken)
                .Bind(test => test.SetRightUSBIndications(indicationsCandidate, deviceSettings.AutomaticDeviceType, _dynamicEccentricityResultsService)
                    .Tap(() => test.DomainEvents.ForEach(d => _domainEventDispatcher.Dispatch(d)))
                    .Tap(() => test.ClearDomainEvents())
                .Finally(async result =>
                {
                    // Finally runs for accepted and rejected readings alike, so once a test has
                    // loaded it is always marked and saved, even when its readings were rejected.
                    test.SendRightTestToAWI(false);
                    var saveResult = await _dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true).ConfigureAwait(false);
                    // The original result is passed through, so a failed validation still reaches
                    // the caller after the save; a failed save fails accepted readings.
                    return result.IsSuccess && saveResult.IsFailure
                        ? Result.Failure<Unit, IValidationState>(saveResult.Error)
                        : result;
                })
                )).ConfigureAwait(false);
        }
    }
}
