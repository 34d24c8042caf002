/*
 * Builds a validated, immutable setup for a repeatability test from a point and the weighing
 * device's model. The constructor rejects an empty id, a null point or repository, and the Import
 * and Manual sources. It then fetches the device model and checks the point's load, load plus
 * tare, and smallest net weight against zero and the device's maximum capacity. Properties are
 * assigned only after every check passes.
 */
using System;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup.Impl
{
    public class RepeatabilityTestSetupInfo : IRepeatabilityTestSetupInfo
    {
        public Guid Id { get; }
        public TestType Type => TestType.Repeatability;
        public TestSource Source { get; }
        public IRepeatabilityTestSetupPointInfo Point { get; }
        public string Title { get; }

        /// <summary>
        /// Overload without a title; it passes null to the main constructor, so Title stays null.
        /// </summary>
        internal RepeatabilityTestSetupInfo(
            Guid id,
            TestSource source,
            RepeatabilityTestSetupPointInfo point,
            IWeighingDeviceRepository deviceRepository)
            : this(id, source, null, point, deviceRepository)
        {
        }

        internal RepeatabilityTestSetupInfo(
            Guid id,
            TestSource source,
            string? title,
            RepeatabilityTestSetupPointInfo point,
            IWeighingDeviceRepository deviceRepository)
        {
            if (id == Guid.Empty)
                throw new DDD.Core.Domain.Exceptions.DomainModelException("Id cannot be empty");

            if (point is null)
                throw new ArgumentNullException(nameof(point));

            if (deviceRepository is null)
                throw new ArgumentNullException(nameof(deviceRepository));

            // Only sources other than Import and Manual get past here; each of those two throws a
            // DomainModelException rather than a validation exception.
            if (source == TestSource.Import)
                throw new DDD.Core.Domain.Exceptions.DomainModelException("Incorrect type used for import source");

            if (source == TestSource.Manual)
                throw new DDD.Core.Domain.Exceptions.DomainModelException("Manual source does not have setup");

            // Blocks on the asynchronous repository call; the model is loaded before any point
            // value is checked, since the capacity checks below need it.
            var deviceModel = deviceRepository.GetDeviceModel().GetAwaiter().GetResult();

            if ((decimal)point.Load <= 0)
            {
                throw new DDD.Core.Domain.Exceptions.DomainValidationException(
                    $"Repeatability point of {point.Load} value is below allowable values");
            }

            // Load and tare together must fit the device, e.g. load 100 with tare 20 against
            // capacity 110 sums to 120 and throws, while load 90 with the same tare sums to
            // exactly 110 and passes.
            if ((decimal)point.Load + (decimal)point.Tare.GetValueOrDefault() > (decimal)deviceModel.GetDeviceMaxCapacity())
            {
                throw new DDD.Core.Domain.Exceptions.DomainValidationException(
                    $"Repeatability point of {point.Load} value with tare {point.Tare} is above allowable values");
            }

            if (point.SmallestNetWeight <= 0)
            {
                throw new DDD.Core.Domain.Exceptions.DomainValidationException(
                    $"Repeatability point's smallest net weight of {point.SmallestNetWeight} value is below allowable values");
            }

            // Smallest net weight is bounded by capacity alone, with no tare added.
            if (point.SmallestNetWeight > deviceModel.GetDeviceMaxCapacity())
            {
                throw new DDD.Core.Domain.Exceptions.DomainValidationException(
                    $"Repeatability point's smallest net weight of {point.SmallestNetWeight} value is above allowable values");
            }

            Id = id;
            Title = title;
            Source = source;
            Point = point;
        }
    }
}
