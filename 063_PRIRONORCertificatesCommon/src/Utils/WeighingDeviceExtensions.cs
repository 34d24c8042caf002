using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static partial class Extensions
    {
        /// <summary>The range no option asks for: the finest (the FLV screens' GetRange()).</summary>
        public static Range GetRange(this CertificateWeighingDevice device) => device.GetRange(RangeOption.None);

        /// <summary>The verification interval of the range GetRange() gives (the FLV screens' GetVerification()).</summary>
        public static double GetVerification(this CertificateWeighingDevice device) => device.GetVerification(RangeOption.None);

        /// <summary>The double counterpart of the decimal RoundToNearestPrecision.</summary>
        public static double RoundToNearestPrecision(this double value, double roundTo) =>
            (double)((decimal)value).RoundToNearestPrecision((decimal)roundTo);
    }
}
