/*
 * Contract for getting a multiplier from a value, a class name and a certificate type, with an
 * overload that adds an acceptance flag.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Processes
{
    public interface IApplicableTolerancesProcess
    {
        double GetMultiplier(double m, string className,
            VehicleScaleCertificateTypes specification);

        double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification, bool isUsingAcceptance);
    }
}
