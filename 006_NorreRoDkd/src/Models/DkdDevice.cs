/*
 * Weighing device model in which one fixed high-resolution readability, when present, replaces
 * every readability the base class would compute from a range, a load, a load with tare, or a
 * range option. Each overridden GetReadability checks HighResolutionValue.Actual first and falls
 * back to the base result when that value is missing. The overloads taking ignoreOverride choose
 * between going straight to the base and dispatching through these overrides. GetMaxCapacity looks
 * ranges up by number after sorting them by capacity, and can subtract a range's readability from
 * its maximum when IsMaxNMinusD is set.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using System;
using System.Linq;

namespace NorreRo.Dkd.Models
{
    [Serializable]
    public class DkdDevice : CertificateWeighingDevice, IDkdDevice, ICertificateWeighingDevice, ICertificateDevice
    {
        #region Fields

        /// <summary>
        /// Read only by GetMaxCapacity(int): when true, a range that has a larger range after it
        /// reports its maximum capacity minus its own readability; the largest range is never
        /// reduced.
        /// </summary>
        public bool IsMaxNMinusD { get; set; }

        /// <summary>
        /// A null object and a null Actual are treated alike; only an Actual with a value takes
        /// precedence over the base readability.
        /// </summary>
        public NumberDisplay HighResolutionValue { get; set; }

        #endregion Fields

        #region Constructors

        public DkdDevice() { }

        public DkdDevice(Device device)
            : base(device)
        { }

        #endregion Constructors

        #region Overriding/Hiding Methods

        public override double GetVerification(double load)
        {
            return (base.GetVerification(load, 0));//Passing 0 since this method is used to get Verification of Range which is Tare Independent.
        }

        /// <summary>
        /// True bypasses HighResolutionValue and asks the base directly; false goes through the
        /// override below, so the high-resolution value can still win.
        /// </summary>
        public double GetReadability(Range range, bool ignoreOverride)
        {
            if (ignoreOverride)
            {
                return base.GetReadability(range);
            }
            else
            {
                return (GetReadability(range));
            }
        }

        public override double GetReadability(Range range)
        {
            if (HighResolutionValue != null)
            {
                if (HighResolutionValue.Actual.HasValue)
                    return HighResolutionValue.Actual.Value;
            }
            //Otherwise return base calss methode
            return base.GetReadability(range);
        }

        /// <summary>
        /// Both branches use a tare of 0; with false, the call resolves to the (double, double)
        /// override, not back to this method, because an int literal has no implicit conversion to
        /// bool.
        /// </summary>
        public double GetReadability(double load, bool ignoreOverride)
        {
            if (ignoreOverride)
            {
                return (base.GetReadability(load, 0));
            }
            else
                return (GetReadability(load, 0));
        }

        public double GetReadability(double load, double tare, bool ignoreOverride)
        {
            if (ignoreOverride)
            {
                return base.GetReadability(load, tare);
            }
            else
            {
                return (GetReadability(load, tare));
            }
        }

        /// <summary>
        /// Same precedence as the range overload: a valued HighResolutionValue short-circuits
        /// regardless of the load passed in.
        /// </summary>
        public override double GetReadability(double load)
        {
            if (HighResolutionValue != null)
            {
                if (HighResolutionValue.Actual.HasValue)
                {
                    return HighResolutionValue.Actual.Value;
                }
            }
            return (base.GetReadability(load));
        }

        public override double GetReadability(double load, double tare)
        {
            if (HighResolutionValue != null)
            {
                if (HighResolutionValue.Actual.HasValue)
                    return HighResolutionValue.Actual.Value;
            }
            return (base.GetReadability(load, tare));
        }

        public double GetReadability(RangeOption option, bool ignoreOverride)
        {
            if (ignoreOverride)
            {
                return base.GetReadability(option);
            }
            else
            {
                return (GetReadability(option));
            }
        }

        public override double GetReadability(RangeOption option)
        {
            if (HighResolutionValue != null)
            {
                if (HighResolutionValue.Actual.HasValue)
                {
                    return HighResolutionValue.Actual.Value;
                }
            }
            return (base.GetReadability(option));
        }

        /// <summary>
        /// Sorting by capacity makes the list index the size rank, so "has a next element" means
        /// "is not the largest range". A rangeNumber that matches no range returns the largest
        /// capacity with no subtraction; this includes the default 0 when no range is numbered 0.
        /// </summary>
        public override double GetMaxCapacity(int rangeNumber = 0)
        {
            var _ranges = Ranges.OrderBy(x => x.MaxCapacity.ActualValue).ToList();

            var _range = _ranges.FirstOrDefault(x => x.Number == rangeNumber);

            if (_range == null)
            {
                return Ranges.Max(x => x.MaxCapacity.ActualValue);
            }

            var _index = _ranges.IndexOf(_range);

            var _maxCapacity = _ranges[_index].MaxCapacity;

            // Example with IsMaxNMinusD true, range 1 (max 3000, readability 1) and range 2 (max
            // 6000, readability 2): range 1 sits at index 0 with a larger range after it, giving
            // 3000 − 1 = 2999; range 2 is last, giving 6000. The 0d is cast to NumberDisplay so
            // both arms of the conditional share one type before the double conversion.
            return (double)_maxCapacity - (double)(IsMaxNMinusD && _ranges.Count > (_index + 1) ? _ranges[_index].Readability : (NumberDisplay)0d);
        }

        /// <summary>
        /// Capacity by option does not apply the readability subtraction; the base value is
        /// returned unchanged.
        /// </summary>
        public override double GetMaxCapacity(RangeOption option)
        {
            return (base.GetMaxCapacity(option));
        }
        #endregion Overriding/Hiding Methods
    }
}
