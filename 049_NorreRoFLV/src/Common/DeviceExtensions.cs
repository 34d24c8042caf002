/*
 * Adds IsDeltaRange to FLVDevice. It is true only for a Delta instrument with exactly two ranges
 * of equal Verification where exactly one range has Verification equal to Readability.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Common
{
    /// <summary>
    /// Extensions for <see cref="FLVDevice"></see> useful method used in e.g. viewmodels
    /// </summary>
    internal static class DeviceExtensions
    {
        public static bool IsDeltaRange(this FLVDevice device)
        {
            if (device is null)
                throw new ArgumentNullException(nameof(device));

            if (device.InstrumentType == RangeType.Delta
                 && device.Ranges.Count == 2
                && device.Ranges[0].Verification == device.Ranges[1].Verification)
            {
                // Example: ranges (0.01, 0.01) and (0.01, 0.005) match once, giving true. Two
                // ranges of (0.01, 0.01) match twice, giving false.
                return device.Ranges
                             .Where(r => r.Verification == r.Readability)
                             .Count() == 1;
            }

            return false;
        }
    }

}
