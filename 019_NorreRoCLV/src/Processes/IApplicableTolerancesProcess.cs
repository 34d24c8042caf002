/*
 * Declares two overloads that return a double from m, a class name and a certificate
 * specification.
 */
using NorreRo.CLV.Models;

namespace NorreRo.CLV.Processes
{
    public interface IApplicableTolerancesProcess
    {
        double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification);
        /// <summary>
        /// Takes the same inputs plus the isUsingAcceptance flag.
        /// </summary>
        double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification,
            bool isUsingAcceptance);
    }
}
