/*
 * Checks linearity setup points in sequence against the device's maximum capacity and, for manual
 * tests, against their order. Each point must have a non-negative load, and its load plus tare,
 * with a missing tare counted as zero, must not exceed the capacity. Any failure throws
 * DomainValidationException instead of returning a failed result, so a returned value is always
 * the pure success state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl
{
    public class LinearityTestPointInfoValidator : IModelValidator<(IEnumerable<ILinearityTestSetupPointInfo>, TestSource)>
    {

        private readonly IWeighingDeviceRepository _deviceRepository;

        public LinearityTestPointInfoValidator(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<Unit, IValidationState>> Validate((IEnumerable<ILinearityTestSetupPointInfo>, TestSource) entity,
            CancellationToken cancellationToken)
        {
            var (points, source) = entity;

            if (points == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The device model is read once and used for all points.
            var deviceModel = await _deviceRepository.GetDeviceModel().ConfigureAwait(true);

            ILinearityTestSetupPointInfo lastPoint = null;

            foreach (var point in points)
            {
                if (point.Load < decimal.Zero)
                {
                    throw new DomainValidationException(
                        $"Linearity point of {point.Load} value is below allowable values");
                }

                // For example, with a capacity of 100, load 80 with tare 30 gives 110 and throws,
                // while load 80 with no tare gives 80 and passes.
                if (point.Load + (point.Tare ?? 0m) > deviceModel.GetDeviceMaxCapacity())
                {
                    throw new DomainValidationException(
                        $"Linearity point of {point.Load} value with tare {point.Tare} is above allowable values");
                }

                // Only manual sources check order, and the first point has no predecessor, so it
                // skips this check. A load higher than the previous one always passes. Otherwise
                // the point must carry a tare greater than the previous point's tare.
                if (source == TestSource.Manual
                    && lastPoint != null)
                {
                    if (point.Load <= lastPoint.Load)
                    {
                        if (!point.Tare.HasValue)
                        {
                            throw new DomainValidationException(
                                $"Linearity point of {point.Load} value is in incorrect order, after point {lastPoint.Load} with higher value");
                        }
                        // Tares compare as nullable values. A previous point with load 10 and no
                        // tare, followed by load 10 with tare 5, passes, because a comparison with
                        // null is false. A previous load 10 with tare 5, followed by load 5 with
                        // tare 3, throws.
                        if (point.Tare <= lastPoint.Tare)
                        {
                            throw new DomainValidationException(
                                $"Linearity point of {point.Load} value and {point.Tare} tare value is in incorrect order, after point {lastPoint.Load} with higher load value and {lastPoint.Tare} higher tare value");
                        }
                    }
                }

                // Tracks the point just checked, whatever the source.
                lastPoint = point;
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
