/*
 * Returns a tolerance multiplier for a value and class, with the specification given as the enum
 * or by name and the tolerance division optional. It also lists verification points for a weighing
 * certificate.
 */
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;

namespace NorreRo.Core.Processes
{
    public interface IVerificationTolerancesProcess
    {
      double GetMultiplier(double m, string className, Specification specification);
      double GetMultiplier(double m, string className, Specification specification, ToleranceDivision division);
      double GetMultiplier(double m, string className, string specificationName, ToleranceDivision division);
      IList<double> GetVerificationPoints(IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData> certificate);
    }
}
