/*
 * Adapts the common weighing device for USP certificates. Verification passes a zero second
 * argument, readability calls can bypass overrides by calling the base implementation, and maximum
 * capacity is found by range number, falling back to the largest range.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models
{
    [Serializable]
    public class UspDevice : CertificateWeighingDevice
    {
        public UspDevice()
        {
        }

        public UspDevice(Device device)
            : base(device)
        {
        }

        /// <summary>
        /// Fixes the second argument of the base two-argument overload at 0.
        /// </summary>
        public override double GetVerification(double load)
        {
            return base.GetVerification(load, 0);
        }

        /// <summary>
        /// With ignoreOverride set, the base implementation is called directly, skipping any
        /// override further down the class chain; otherwise normal virtual dispatch applies. The
        /// load-only overload below passes a tare of 0.0.
        /// </summary>
        public double GetReadability(Common.Models.Range range, bool ignoreOverride)
        {
            if (ignoreOverride)
                return base.GetReadability(range);
            return GetReadability(range);
        }

        public double GetReadability(double load, bool ignoreOverride)
        {
            if (ignoreOverride)
                return base.GetReadability(load, 0.0);
            return GetReadability(load, 0.0);
        }

        public double GetReadability(double load, double tare, bool ignoreOverride)
        {
            if (ignoreOverride)
                return base.GetReadability(load, tare);
            return GetReadability(load, tare);
        }

        public double GetReadability(RangeOption option, bool ignoreOverride)
        {
            if (ignoreOverride)
                return base.GetReadability(option);
            return GetReadability(option);
        }

        /// <summary>
        /// Returns the capacity of the range numbered rangeNumber, and when several ranges share
        /// that number the smallest capacity wins. Example: a range numbered 1 holding 200 and a
        /// range numbered 2 holding 2000 give 200 for rangeNumber 1 and 2000 for rangeNumber 9,
        /// which matches no range. With no ranges at all, Max throws InvalidOperationException.
        /// </summary>
        public override double GetMaxCapacity(int rangeNumber = 0)
        {
            // First order the found/not found list b/c server-side customizations are in sequential order
            var orderedList = Ranges.OrderBy(x => x.MaxCapacity.ActualValue).ToList();

            var foundRange = orderedList.FirstOrDefault(x => x.Number == rangeNumber);
            if (foundRange == null)
            { // Just return the max available, if we didn't find that range
                return Ranges.Max(x => x.MaxCapacity.ActualValue);
            }

            var index = orderedList.IndexOf(foundRange);
            return orderedList[index].MaxCapacity; // This calls the implicit cast operator on TestLoad class
        }
    }
}
