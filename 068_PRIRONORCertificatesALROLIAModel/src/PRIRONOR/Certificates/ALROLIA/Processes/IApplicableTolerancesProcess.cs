/*
 * Returns a tolerance multiplier for a load, a class name, a certificate type and an OIML
 * tolerance type.
 */
namespace PRIRONOR.Certificates.ALROLIA.Processes
{
    public interface IApplicableTolerancesProcess
    {
        double GetMultiplier(double m, string className, Models.VehicleScaleCertificateTypes specification, Models.VehicleScaleApplicableOIMLToleranceTypes oimlToleranceType);
    }
}
