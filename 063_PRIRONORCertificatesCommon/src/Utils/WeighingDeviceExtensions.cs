using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static partial class Extensions
    {
        /// <summary>The range no option asks for: the finest (the FLV screens' GetRange()).</summary>
        public static Range GetRange(this CertificateWeighingDevice device) => device.GetRange(RangeOption.None);

        /// <summary>The verification interval of the range GetRange() gives (the FLV screens' GetVerification()).</summary>
        public static double GetVerification(this CertificateWeighingDevice device) => device.GetVerification(RangeOption.None);

        /// <summary>The range a load without tare lies on (the ALROLIA test screens' GetRange(load)).</summary>
        public static Range GetRange(this CertificateWeighingDevice device, double load) => device.GetRange(load, 0d);

        /// <summary>The double counterpart of the decimal RoundToNearestPrecision.</summary>
        public static double RoundToNearestPrecision(this double value, double roundTo) =>
            (double)((decimal)value).RoundToNearestPrecision((decimal)roundTo);

        /// <summary>The readability of the range GetRange() gives (the CwPv screens' GetReadability()).</summary>
        public static double GetReadability(this CertificateWeighingDevice device) => device.GetReadability(RangeOption.None);

        /// <summary>The double counterpart of the decimal RoundToNearest with a format string ("N3").</summary>
        public static double RoundToNearest(this double value, string formatString) =>
            (double)((decimal)value).RoundToNearest(formatString);

        /// <summary>Nullable counterparts of the double comparisons (a missing value counts as 0).</summary>
        public static bool GreaterThanOrAlmostEqual(this double? l, double? r) => l.GetValueOrDefault().GreaterThanOrAlmostEqual(r.GetValueOrDefault());

        public static bool LessThanOrAlmostEqual(this double? l, double? r) => l.GetValueOrDefault().LessThanOrAlmostEqual(r.GetValueOrDefault());
    }
}
