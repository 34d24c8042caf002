/*
 * Base for reviewers that demand a minimum weight set class when the device reads finely enough.
 * The derived class fixes the decimal-place trigger, the OIML and ASTM class limits and the
 * opinion to return. The current device is loaded and the precision of its finest range is
 * compared with the trigger. Only at or above the trigger is the weight set's class checked
 * against both class lists.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.BTR.Domain.Repositories;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public abstract class DeviceAccuracyReviewer
        : Reviewer<WeightSetEntity>
    {
        private readonly IWeighingDevicesRepository _deviceRepository;
        private readonly IDeviceIdProvider _idProvider;

        /// <summary>
        /// A single instance is returned for every failed check.
        /// </summary>
        private readonly Opinion _opinion;
        /// <summary>
        /// This is the number of decimal places in the device's finest readability at which the
        /// class check starts to apply.
        /// </summary>
        private readonly int _belowDecimalPlacesTrigger;
        private readonly WeightSetClass _oimlMaxClass;
        private readonly WeightSetClass _astmMaxClass;

        protected DeviceAccuracyReviewer(IWeighingDevicesRepository deviceRepository, IDeviceIdProvider idProvider,
            int belowDecimalPlacesTrigger, WeightSetClass oimlMaxClass, WeightSetClass astmMaxClass, Opinion opinion)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _idProvider = idProvider ?? throw new ArgumentNullException(nameof(idProvider));

            _opinion = opinion ?? throw new ArgumentNullException(nameof(opinion));
            _belowDecimalPlacesTrigger = belowDecimalPlacesTrigger;
            _oimlMaxClass = oimlMaxClass;
            _astmMaxClass = astmMaxClass;
        }

        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == default) throw new ArgumentNullException(nameof(context));

            // The current device is read synchronously, by blocking on the repository task.
            var device = _deviceRepository.GetWeighingDevice(_idProvider.CurrentDeviceId().Value).GetAwaiter().GetResult();
            var precision = device.Value.Ranges.GetFinestRangeByReadability().Readability;

            // With a trigger of 6, a finest readability of 0.000001 (precision 6) is checked,
            // while 0.00001 (precision 5) always passes.
            if (precision.Precision >= _belowDecimalPlacesTrigger)
            {
                // A class passes if it appears in either list at or below that list's limit, where
                // the limit is compared by enum order.
                if (!WeightSetClasses.Astm.Where(x => x <= _astmMaxClass).Contains(context.Class)
                 && !WeightSetClasses.Oiml.Where(x => x <= _oimlMaxClass).Contains(context.Class))
                {
                    return _opinion;
                }
                return null;
            }
            else
            {
                return null;
            }
        }
    }
}
