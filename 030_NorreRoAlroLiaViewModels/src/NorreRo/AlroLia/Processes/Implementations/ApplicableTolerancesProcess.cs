using NorreRo.AlroLia.LookupFiles;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.Processes.Implementations
{
    internal class ApplicableTolerancesProcess : PRIRONOR.Certificates.ALROLIA.Processes.IApplicableTolerancesProcess
    {
        
        /// <summary>
        /// Returns the looked-up multiplier, doubled only for OIMLR76ClassTolerance2xTable10 (another
        /// name of InService); any other tolerance type returns the table value unchanged.
        /// </summary>
        public double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification, VehicleScaleApplicableOIMLToleranceTypes oimlToleranceType)
        {
            var tolerance = ApplicableTolerances.GetMultiplier(m, className, specification);
            if (oimlToleranceType == VehicleScaleApplicableOIMLToleranceTypes.OIMLR76ClassTolerance2xTable10)
            {
                // Doubling follows the lookup, so a table value of 1.5 yields 3.
                tolerance *= 2;
            }
            return tolerance;
        }
    }
}
