/*
 * Returns a tolerance multiplier of 1.0, halved to 0.5 when isUsingAcceptance is true; the
 * three-argument overload passes false and so returns 1.0.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Processes.Implementations
{
    internal class ApplicableTolerancesProcess : IApplicableTolerancesProcess
    {
        public double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification)
        {
            return GetMultiplier(m, className, specification, false);
        }

        public double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification, bool isUsingAcceptance)
        {
            var multiplier = 1.0;
            if (isUsingAcceptance)
            {
                multiplier /= 2;
            }

            return multiplier;
        }
    }
}
