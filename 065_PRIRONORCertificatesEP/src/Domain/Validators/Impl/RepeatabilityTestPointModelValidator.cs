/*
 * Checks one repeatability test point against the device's maximum capacity and the readability of
 * its finest range. The load plus tare must fit within capacity. The smallest net weight must lie
 * between the finest readability and capacity, unless the point is editable and manual. The tare
 * vessel must be present exactly when a positive tare is used. A null Tare is treated as 0 in
 * every rule.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using ValidationExtensions = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;
using GeneralExtender = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.GeneralExtender;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
    public class RepeatabilityTestPointModelValidator : IModelValidator<RepeatabilityTestPointModel>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public RepeatabilityTestPointModelValidator(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<Unit, IValidationState>> Validate(RepeatabilityTestPointModel entity, CancellationToken cancellationToken)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            var deviceModel = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);

            Numeric maxCapacity = deviceModel.GetDeviceMaxCapacity();
            // The finest range's readability is the lower bound for the smallest net weight and
            // appears in its error message through OriginalValue.
            var finestRange = deviceModel.GetDeviceFinestRangeByReadability();
            var finestRangeRead = finestRange.Readability;

            #pragma warning disable CS8073
            // With a maximum capacity of 100 and a tare of 20 the load may be at most 80; with no
            // tare it may reach 100.
            ValidationExtensions.AutoRequireArgument(entity.TestLoad)
                .NotNull()
                .Must(
                    x => (decimal) x.TestLoadValue + (decimal) entity.Tare.GetValueOrDefault() <= (decimal) maxCapacity,
                    $"Repeatability point {entity.PointId} test load with tare cannot exceed maximum device capacity");
            #pragma warning restore CS8073

            ValidationExtensions.RequireArgument(entity.SmallestNetWeight, nameof(entity.SmallestNetWeight))
                .Must(x =>
                    {
                        // Editable manual points accept any smallest net weight, even one outside
                        // capacity.
                        if (entity.CanEdit && entity.Source == TestSource.Manual)
                        {
                            return true;
                        }

                        // Outside that case the weight must lie within the allowed
                        // range.
                        return x >= finestRangeRead && x <= maxCapacity;
                    },
                    $"Repeatability point {entity.PointId} smallest net weight must be greater or equal to {finestRangeRead.OriginalValue} and less or equal to the maximum device capacity");

            // Together the two rules mean a tare of 0 requires a null vessel with no id, and a
            // tare above 0 requires a vessel with a non-blank id; a negative tare fails the first
            // rule.
            ValidationExtensions.RequireArgument(entity.TareVessel, nameof(entity.TareVessel))
                .Must(m => (m == null && (decimal) entity.Tare.GetValueOrDefault() == 0) || ((decimal) entity.Tare.GetValueOrDefault() > 0),
                    $"Repeatability point {entity.PointId} tare details must be empty if tare not used")
                .Must(m => (string.IsNullOrWhiteSpace(m?.Id) && ((decimal) entity.Tare.GetValueOrDefault() == 0)) || (!string.IsNullOrWhiteSpace(m?.Id) && (decimal) entity.Tare.GetValueOrDefault() > 0),
                    $"Repeatability point {entity.PointId} tare details must not be empty if tare is used");

            return ValidationStateBuilder.Pure();
        }
    }
}
