/*
 * Works out the CMV setting for a device and whether the caller may change it. The device and its
 * test aggregate are loaded by the same id and passed together to ValidationStateBuilder.Combine,
 * so `Map` runs only on the combined success value. That value is a tuple: Item1 is the device and
 * Item2 the test aggregate. Each rule that follows returns as soon as it matches, so their order
 * decides the result.
 */
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Specification.WeightSets;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using CSharpFunctionalExtensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Types;
using static CSharpFunctionalExtensions.ResultExtensions;
using static PRIRONOR.Certificates.BTR.Domain.Specification.WeightSets.SelectedWeightSetsCandidateSpecification;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries.Handlers
{
    public class GetDeviceCmvConfigurationQueryHandler : IRequestHandler<GetDeviceCmvConfigurationQuery, Result<CmvConfigurationResponse, IValidationState>>
    {
        private readonly IWeighingDevicesRepository _deviceRepository;

        private readonly IDeviceTestsRepository _deviceTestsRepository;

        public GetDeviceCmvConfigurationQueryHandler(IWeighingDevicesRepository deviceRepository,
            IDeviceTestsRepository deviceTestsRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
        }


        public async Task<Result<CmvConfigurationResponse, IValidationState>> Handle(GetDeviceCmvConfigurationQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Both lookups are awaited one after the other, and the second runs even when the
            // first has failed, so Combine receives both results.
            var deviceResult = await _deviceRepository.GetWeighingDevice(request.DeviceId, cancellationToken)
                .ConfigureAwait(false);

            var testsAggregateResult =
                await _deviceTestsRepository.GetDeviceTest(request.DeviceId, cancellationToken)
                    .ConfigureAwait(false);

            return ValidationStateBuilder.Combine(deviceResult, testsAggregateResult, ValidationStateBuilder.Flatten).Map(deviceData =>
            {
                // A finished test reports the CMV value it stored, so later changes to the device
                // or weight sets cannot alter it.
                if (deviceData.Item2.IsFinished)
                {
                    return new CmvConfigurationResponse {UseCmv = Lockable.Create(deviceData.Item2.WeightSets.UseCmv)};
                }

                var finestRangeOfDevice = deviceData.Item1.Ranges.GetFinestRangeByReadability();

                // If the finest-readability range meets the precision threshold from
                // SelectedWeightSetsCandidateSpecification, CMV is turned on whatever weight sets
                // are given.
                if (finestRangeOfDevice.Readability.Precision >= DeviceFinestPrecisionForCmv)
                {
                    return new CmvConfigurationResponse {UseCmv = Lockable.Create(true)};
                }

                // With no weight sets, CMV stays off but unlocked so it can still be set.
                if (!request.WeightSets.Any())
                {
                    return new CmvConfigurationResponse {UseCmv =Lockable.Create(false, locked: false)};
                }

                var weightSetsClasses = request.WeightSets.Select(x => x.Class).ToArray();

                // This check runs before the unspecified-class check. A request holding both a
                // most-accurate class and NotSpecified therefore gets this result, not the
                // unlocked one below.
                if (weightSetsClasses.Any(x =>
                    MostAccurateOimlClassesForCmv.Contains(x) || MostAccurateAstmClassesForCmv.Contains(x)))
                {
                    return new CmvConfigurationResponse {UseCmv = Lockable.Create(true)};
                }

                if (weightSetsClasses.Any(x =>
                    x == WeightSetClass.NotSpecified || x == WeightSetClass.NoClass))
                {
                    // Any set with an unknown class turns CMV on but leaves it unlocked for the
                    // user to confirm.
                    return new CmvConfigurationResponse {UseCmv = Lockable.Create(true, locked: false)};
                }

                if (weightSetsClasses.All(x => x.Equals(WeightSetClass.AccuracyClass0)))
                {
                    return new CmvConfigurationResponse {UseCmv = Lockable.Create(false, locked: false)};
                }
                // Any other mix of classes falls through to off and unlocked, the same result as
                // an all-AccuracyClass0 request.
                return new CmvConfigurationResponse {UseCmv = Lockable.Create(false, locked: false)};
            });
        }
    }
}
