/*
 * Checks one linearity test point against the maximum capacity of the device the repository
 * returns. The test load must be at least 5% and at most 100% of capacity, the load plus tare must
 * not exceed capacity, and the reading must not exceed 105% of capacity. The rules run through the
 * fluent RequireArgument chains, and the method returns ValidationStateBuilder.Pure() once they
 * complete.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using ValidationExtensions = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
    public class LinearityTestPointModelValidator : IModelValidator<LinearityTestPointModel>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public LinearityTestPointModelValidator(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<Unit, IValidationState>> Validate(LinearityTestPointModel entity, CancellationToken cancellationToken)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The device model is fetched on every call, so each point is checked against the
            // current device.
            var deviceModel = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);

            Numeric maxCapacity = deviceModel.GetDeviceMaxCapacity();

            #pragma warning disable CS8073
            // With a maximum capacity of 200 the load must lie between 10 and 200; with a tare of
            // 15 the load may be at most 185. A null Tare counts as 0.
            ValidationExtensions.AutoRequireArgument<ITestLoad>(entity.TestLoad)
                .NotNull()
                .Must(
                    x => (decimal) x.TestLoadValue >= 0.05m * (decimal) maxCapacity && x.TestLoadValue <= maxCapacity,
                    $"Linearity point {entity.PointId} test load must be greater or equal to 5% of maximum capacity and lower or equal to maximum device capacity")
                .Must(
                    x => (decimal) x.TestLoadValue + (entity.Tare?.RoundedValue ?? 0m) <= (decimal) maxCapacity,
                    $"Linearity point {entity.PointId} test load with tare cannot exceed maximum device capacity");

            // With a maximum capacity of 200 the reading may be at most 200 × 1.05 = 210.
            ValidationExtensions.RequireArgument(entity.Reading, nameof(entity.Reading))
                .NotNull()
                .Must(x => (decimal) x.Value <= (decimal) maxCapacity * 1.05m,
                    $"Linearity point {entity.PointId} reading must be within 5% of maximum device capacity");

            #pragma warning restore CS8073

            return ValidationStateBuilder.Pure();
        }
    }
}
