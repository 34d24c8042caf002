/*
 * Declares the error-of-indication calculations: a CmvResult derived from a value for a
 * certificate, and the certificate's default test loads.
 */
using System.Collections.Generic;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;


namespace NorreRo.Dkd.Calculations
{
    public interface IErrorOfIndicationCalculations
    {
        CmvResult GetCmv(IDkdCertificate certificate, double value);

        IList<TestLoad> GetDefaultTestLoads(IDkdCertificate certificate);
    }
}
