/*
 * Models a weighing range whose lower bound is taken from the previous range in its chain and
 * whose upper bound can be capped by the device's partial calibration value. MaxCapacity applies
 * that cap, while GetMaxCapacity(true) returns the uncapped inherited value. IsInRange and the
 * equality members work from these derived bounds.
 */
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;

namespace PRIRONOR.Certificates.ACC.Models
{
    [System.Serializable]
    public class AccRange : Range
    {
        public AccRange() { }
        public AccRange(ICertificateWeighingDevice associatedDevice) : base(associatedDevice) { }

        private NumberDisplay _baseMaxCapacity;
        [XmlIgnore]
        public new NumberDisplay BaseMinCapacity
        {
            // Reads the previous range's stored BaseMaxCapacity. It gives 0 for the first range or
            // when the previous range is not an AccRange, and assigned values are discarded.
            get { return Previous != null ? (Previous as AccRange)?.BaseMaxCapacity ?? 0 : 0; }
            set { }
        }

        public new NumberDisplay MinCapacity
        {
            // The setter ignores input, so this value always comes from the previous range's
            // maximum.
            get { return Previous != null ? Previous.MaxCapacity : 0; }
            set { }
        }
        /// <summary>
        /// This is the lowest load the range accepts: with a previous maximum of 100 and
        /// readability 0.1 it is 100.1, and the first range starts at 0.
        /// </summary>
        public NumberDisplay MinCapacityPlusReadability => Previous == null ? 0 : Previous.MaxCapacity + Readability;

        public virtual bool IsInRange(double testLoad)
        {
            return Extensions.LessThanOrAlmostEqual(MinCapacityPlusReadability, testLoad) &&
                   Extensions.GreaterThanOrAlmostEqual(MaxCapacity, testLoad);
        }

        public override NumberDisplay MaxCapacity
        {
            get 
            { 
                var device = Device as AccDevice;

                // The uncapped value is used when there is no device, filter callback or
                // partial-calibration setting, when partial calibration is off, when its value
                // sits at or below this range's start, or when the callback asks to ignore
                // filtering.
                if (device == null || IgnoreFiltering == null || device.UsePartialCalibration == null || 
                    !device.UsePartialCalibration.PartialCalibrationSelected || 
                    Extensions.LessThanOrAlmostEqual(device.UsePartialCalibration.PartialCalibrationValue, MinCapacityPlusReadability) ||
                    IgnoreFiltering() )
                    return base.MaxCapacity;

                // Otherwise the maximum is capped: a base maximum of 200 with a partial value of
                // 150 gives 150, and a partial value of 250 gives 200.
                return Extensions.LessThanOrAlmostEqual(device.UsePartialCalibration.PartialCalibrationValue, base.MaxCapacity) ? 
                    device.UsePartialCalibration.PartialCalibrationValue : base.MaxCapacity;  
            }
            set { base.MaxCapacity = value; }
        }

        /// <summary>
        /// This is the actual Max Capacity despite UsePartialCalibration
        /// </summary>
        public virtual NumberDisplay BaseMaxCapacity
        {
            get { return _baseMaxCapacity; }
            set { _baseMaxCapacity = value; }
        }

        public override NumberDisplay GetMaxCapacity(bool overrideFiltering)
        {
            return overrideFiltering ? base.MaxCapacity : MaxCapacity;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj as Range);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() * 397 ^ (MinCapacityPlusReadability == null ? 0 : MinCapacityPlusReadability.GetHashCode());
        }

        public virtual bool Equals(AccRange other)
        {
            // This adds a tolerance comparison of the derived lower bound to the base comparison.
            return other != null && base.Equals(other) &&
                   Extensions.AlmostEqual(MinCapacityPlusReadability, other.MinCapacityPlusReadability);
        }
    }
}
