/*
 * Declares the device members this model adds: the IsMaxNMinusD flag, a high-resolution value,
 * verification at a load, and readability by range, load, load and tare, or range option.
 */
using PRIRONOR.Certificates.Common.Models;


namespace NorreRo.Dkd.Models
{
    public interface IDkdDevice : ICertificateWeighingDevice
    {
        bool IsMaxNMinusD { get; set; }

        NumberDisplay HighResolutionValue { get; set; }

        double GetVerification(double load);

        /// <summary>
        /// ignoreOverride receives the ignoreHrv flag of the rounding components.
        /// </summary>
        double GetReadability(Range range, bool ignoreOverride);

        double GetReadability(double load, bool ignoreOverride);

        double GetReadability(double load, double tare, bool ignoreOverride);

        double GetReadability(RangeOption option, bool ignoreOverride);
    }
}
