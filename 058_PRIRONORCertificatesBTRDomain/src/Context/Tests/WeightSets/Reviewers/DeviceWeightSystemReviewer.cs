/*
 * Checks that a weight set uses the same weight system as a given device, where the device's
 * system is derived from its unit of measure. A repository failure becomes a
 * DomainFailureResultOpinion carrying the errors. A mismatch gives DeviceWeightSystemOpinion, and
 * a match gives no opinion.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.BTR.Domain.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public class DeviceWeightSystemReviewer
        : Reviewer<WeightSetEntity, DeviceId>
    {
        private readonly IWeighingDevicesRepository _weighingDevicesRepository;

        public DeviceWeightSystemReviewer(IWeighingDevicesRepository weighingDeviceRepository)
        {
            _weighingDevicesRepository = weighingDeviceRepository ?? throw new ArgumentNullException(nameof(weighingDeviceRepository));
        }

        public override Opinion ExpressOpinion(WeightSetEntity target, DeviceId evaluated)
        {
            if (target == default) throw new ArgumentNullException(nameof(target));
            // A default DeviceId is rejected the same way as a missing weight set.
            if (evaluated == default) throw new ArgumentNullException(nameof(evaluated));

            // The device is read synchronously, and a failed lookup is reported as an opinion
            // rather than thrown.
            var device = _weighingDevicesRepository.GetWeighingDevice(evaluated).GetAwaiter().GetResult();

            if (device.IsFailure)
            {
                return new DomainFailureResultOpinion(device.Error.ToErrors(), "Failed to construct a review result for an object", OpinionSeverity.Error);
            }

            WeightSystem deviceWeightSystem = device.Value.UnitOfMeasure.System();
            if (target.WeightSystem != deviceWeightSystem)
            {
                // return some kind of disapproval
                return new DeviceWeightSystemOpinion();
            }

            return null;
        }

        /// <summary>
        /// Returning true means this reviewer is consulted for every weight set and device pair.
        /// </summary>
        public override bool HasOpinionAbout(WeightSetEntity target, DeviceId evaluated) => true;
    }
}
