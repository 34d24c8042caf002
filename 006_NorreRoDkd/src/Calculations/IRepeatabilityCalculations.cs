/*
 * Declares the repeatability calculations: a standard deviation of values, a CmvResult for a
 * value, and a certificate's default test loads.
 */
using System.Collections.Generic;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;


namespace NorreRo.Dkd.Calculations
{
    public interface IRepeatabilityCalculations
    {
        double GetStandardDeviation(IList<double> values);

        CmvResult GetCmv(IDkdCertificate certificate, double value);

        IList<TestLoad> GetDefaultTestLoads(IDkdCertificate certificate);
    }
}
