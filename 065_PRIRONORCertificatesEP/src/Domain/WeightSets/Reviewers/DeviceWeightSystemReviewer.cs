/*
 * Flags a weight set whose weight system differs from the one derived from the device's weighing
 * unit of measure. A mismatch returns a new DeviceWeightSystemOpinion; a match returns null.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Informs the user about the unit system mismatch between the device and the weight set.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public class DeviceWeightSystemReviewer : Reviewer<WeightSetEntity>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public DeviceWeightSystemReviewer(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        /// <inheritdoc/>
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // Waits synchronously for the device model. Despite its name, the variable holds the
            // whole model, not just a unit.
            var deviceUnit = _deviceRepository.GetDeviceModel().GetAwaiter().GetResult();
            // Maps the device's unit of measure to its weight system so it can be compared with
            // the set's system.
            var weightSystem = deviceUnit.WeighingUnitOfMeasure.System();
            if (context.WeightSystem != weightSystem)
            {
                return new DeviceWeightSystemOpinion();
            }
            return null;
        }
    }
}
