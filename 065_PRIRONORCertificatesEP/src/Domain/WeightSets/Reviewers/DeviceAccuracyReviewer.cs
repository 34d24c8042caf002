/*
 * Base for reviewers that flag a weight set whose class is not accurate enough for a fine-reading
 * device. Subclasses fix the decimal-place trigger, the highest OIML and ASTM class values still
 * allowed, and the opinion to return. ExpressOpinion loads the device model and reads the
 * readability of its finest range. It returns the shared opinion only when that readability has at
 * least the trigger's number of decimal places and the set's class is outside both allowed lists.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Provides a base implementation for a device accuracy reviewers validating the least accurate weight class.
    /// </summary>
    /// <seealso cref="Reviewer{T}" />
    public abstract class DeviceAccuracyReviewer : Reviewer<WeightSetEntity>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly Opinion _opinion;
        /// <summary>
        /// Minimum number of decimal places in the readability at which the class check applies.
        /// </summary>
        private readonly int _belowDecimalPlacesTrigger;
        private readonly WeightSetClass _oimlMaxClass;
        private readonly WeightSetClass _astmMaxClass;

        protected DeviceAccuracyReviewer(IWeighingDeviceRepository deviceRepository, int belowDecimalPlacesTrigger, WeightSetClass oimlMaxClass, WeightSetClass astmMaxClass, Opinion opinion)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _opinion = opinion ?? throw new ArgumentNullException(nameof(opinion));
            _belowDecimalPlacesTrigger = belowDecimalPlacesTrigger;
            _oimlMaxClass = oimlMaxClass;
            _astmMaxClass = astmMaxClass;
        }

        /// <inheritdoc/>
        public override Opinion ExpressOpinion(WeightSetEntity context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // Blocks synchronously on the asynchronous repository call.
            var deviceModel = _deviceRepository.GetDeviceModel().GetAwaiter().GetResult();
            Numeric readability = deviceModel.GetDeviceFinestRangeByReadability().Readability;
            // With a trigger of 4, a readability with 4 or more decimal places goes on to the
            // class check. One with 3 returns null without looking at the class.
            if (readability.Precision >= _belowDecimalPlacesTrigger)
            {
                // A class passes if it is among the ASTM classes at or below the ASTM limit, or
                // among the OIML classes at or below the OIML limit, by enum ordering.
                if (!WeightSetClasses.Astm.Where(x => x <= _astmMaxClass).Contains(context.Class) && !WeightSetClasses.Oiml.Where(x => x <= _oimlMaxClass).Contains(context.Class))
                {
                    // Every hit returns the same opinion instance supplied at construction.
                    return _opinion;
                }
            }
            return null;
        }
    }
}
