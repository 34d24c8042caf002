using NorreRo.CLV.LookupFiles;
using NorreRo.CLV.Models;

namespace NorreRo.CLV.Processes.Implementations
{
    /// <summary>
    /// The tolerance multiplier of a load of m verification intervals, from the applicable
    /// tolerances lookup; the acceptance tolerance is half the in-service one.
    /// </summary>
    internal class ApplicableTolerancesProcess : IApplicableTolerancesProcess
    {
        public double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification)
        {
            return GetMultiplier(m, className, specification, false);
        }

        public double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification, bool isUsingAcceptance)
        {
            var multiplier = ApplicableTolerances.GetMultiplier(m, className, specification);
            return isUsingAcceptance ? multiplier / 2 : multiplier;
        }
    }
}
