/*
 * Applies a batch of left-USB indication readings to a stored dynamic eccentricity test. Handle
 * loads the device settings and maps the incoming DTOs to candidates. It then validates the test
 * id from stage, article, lane and conveyor, and loads the test. A failure in either of those two
 * steps ends the chain and is returned without touching the test. Otherwise the test validates the
 * readings, its domain events are dispatched and cleared if it accepts them, and it is then
 * flagged and saved whatever the outcome.
 */
using NorreRo.Common.Domain.Extensions;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using NorreRo.Common.Domain.Common.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetLeftUSBData
{
    /// <summary>
    /// Handler for processing data when arriving from LEFT USB
    /// </summary>
    public class SetDynamicEccentricityLeftUSBCommandHandler : IRequestHandler<SetDynamicEccentricityLeftUSBCommand, Result<Unit, IValidationState>>
    {
        #region Fields
        /// <summary>
        /// Loads the test by its computed id and persists it after each batch that reaches the
        /// test.
        /// </summary>
        private IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;

        /// <summary>
        /// Receives each domain event the test records while accepting readings.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        /// <summary>
        /// Converts the request's USB DTOs into domain indication candidates.
        /// </summary>
        private ITypeMapper _typeMapper;
        /// <summary>
        /// Passed into the test, which uses it when handling the readings; the handler never calls
        /// it directly.
        /// </summary>
        private IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        /// <summary>
        /// Source of the settings whose AutomaticDeviceType the test needs.
        /// </summary>
        private IDeviceSettingsService _deviceSettingsService;
        #endregion

        #region Constructors
        /// <summary>
        /// Every dependency is required, so a null one fails at construction instead of partway
        /// through a request.
        /// </summary>
        public SetDynamicEccentricityLeftUSBCommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
                                                     ITypeMapper typeMapper,
                                                     IDomainEventDispatcher domainEventDispatcher,
                                                     IDynamicEccentricityResultsService dynamicEccentricityResultsService,
                                                     IDeviceSettingsService deviceSettingsService
                                                     )
        {
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ?? throw new ArgumentNullException(nameof(dynamicEccentricityResultsService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }
        #endregion


        /// <summary>
        /// Returns Unit on success, or the first validation failure from id creation, lookup,
        /// reading validation or saving. An exception thrown while loading settings or mapping
        /// propagates instead of becoming a failure result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetDynamicEccentricityLeftUSBCommand request, CancellationToken cancellationToken)
        {
            // A null command throws instead of returning a validation failure.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            #region Load Settings
            // Settings are fetched before the test id is validated, so this call is made even for
            // a request whose id later proves invalid.
            DeviceSettingsReadModel settings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            #endregion

            #region Map Indications Received
            // Mapping also happens up front, but the candidates are only used once the test has
            // been found.
            var indicationsCandidate = _typeMapper.Map<IEnumerable<IndicationUSBDataDto>, IEnumerable<LMDCIndicationCandidate>>(request.Indications);
            #endregion

            #region Calculate Test ID
            //Calculate test id from command parameters.
            return await CertificateTestId.Create(request.Stage,
                                                        request.ArticleId,
                                                        request.LaneNumber,
                                                        request.ConveyorNumber)
            .Bind(async (testId) =>
            {
                // If the lookup fails, that failure is returned and the Finally step below does
                // not run, so nothing is saved.
                return await _dynamicEccentricityTestRepository
                            .GetAsync(testId, cancellationToken)
                            .Bind(async (test) =>
                            {
                                // SetLeftUSBIndications decides whether the readings are accepted,
                                // and the two Tap steps run only when it succeeds.
                                return await test
                                            .SetLeftUSBIndications(indicationsCandidate,
                                                                   settings.AutomaticDeviceType, _dynamicEccentricityResultsService)
                                            .Tap(() =>
                                            {
                                                // Each recorded event is dispatched before the save
                                                // below, so handlers receive it even if the save
                                                // later fails.
                                                test.DomainEvents.ForEach(d => _domainEventDispatcher.Dispatch(d));
                                            })
                                            .Tap(() =>
                                            {
                                                // Clearing after dispatch keeps the same events from
                                                // being dispatched a second time if this instance is
                                                // processed again.
                                                test.ClearDomainEvents();
                                            })
                                            .Finally(async (result) =>
                                            {
                                                // Finally runs on success and on failure. The test
                                                // is therefore always marked and saved after a
                                                // successful lookup, even when the readings were
                                                // rejected. The original result is still returned
                                                // unless the save fails after accepted readings.
                                                test.SendLeftTestToAWI(false);
                                                // The flag is set before saving, so the stored test
                                                // carries it.
                                                var saveResult = await _dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true).ConfigureAwait(false);
                                                // Worked cases: accepted readings with a failed save
                                                // return the save error. Rejected readings with a
                                                // failed save return the rejection, and the save
                                                // error is dropped. In every other case the
                                                // indication result passes through unchanged.
                                                return result.IsSuccess && saveResult.IsFailure
                                                    ? Result.Failure<Unit, IValidationState>(saveResult.Error)
                                                    : result;
                                            }).ConfigureAwait(false);
                            }).ConfigureAwait(false);
            }).ConfigureAwait(false);

            #endregion
        }
    }
}
