/*
 * Rounds a test load value to the resolution that applies on a given conveyor and test type.
 * Handle reads the conveyor's maximum capacity, then validates the test type code. An invalid code
 * comes back as the failure from AwiccTestType.Create, and only a valid one reaches rounding.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetRoundedTestLoadValue
{
    public class GetRoundedTestLoadValueQueryHandler : IRequestHandler<GetRoundedTestLoadValueQuery, Result<decimal?, IValidationState>>
    {
        private IAwiccHighResolutionService _awiccHighResolutionService;
        private IDeviceSettingsService _deviceSettingsService;

        public GetRoundedTestLoadValueQueryHandler(IAwiccHighResolutionService awiccHighResolutionService,
                                                   IDeviceSettingsService deviceSettingsService)
        {
            _awiccHighResolutionService = awiccHighResolutionService 
                                       ?? throw new ArgumentNullException(nameof(awiccHighResolutionService));

            _deviceSettingsService = deviceSettingsService
                                  ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<decimal?, IValidationState>>
            Handle(GetRoundedTestLoadValueQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // A conveyor without a configured maximum capacity counts as capacity 0, so every
            // positive value is capped to 0 for the resolution lookup.
            decimal maxCapacity = await _deviceSettingsService.
                                        GetConveyorMaxCapacity(request.ConveyorNumber, cancellationToken).
                                        ConfigureAwait(false) ?? 0;

            // Task.FromResult only wraps the already finished Result so it can be awaited.
            return await Task
                          .FromResult(
                            AwiccTestType.Create(request.AwiccTestType)
                                         .Map(
                                            testType =>
                                            {
                                                // A missing value produces a successful result
                                                // holding null, not an error.
                                                if (!request.Value.HasValue)
                                                    return null as decimal?;

                                                // Example: value 120 on a conveyor with capacity 100
                                                // looks up the resolution at 100, while value 80
                                                // looks it up at 80.
                                                var resolutionValue = _awiccHighResolutionService.GetResolution(request.Value < maxCapacity ? request.Value.Value : maxCapacity,
                                                                                                                request.ConveyorNumber,
                                                                                                                testType);

                                                // The uncapped value is rounded, so 120 is rounded
                                                // with the resolution found at 100. A missing
                                                // resolution falls back to its default value.
                                                return AwiccTestLoad.RoundValue(request.Value.Value, resolutionValue.GetValueOrDefault());
                                            })).
                          ConfigureAwait(false);
        }
    }
}
