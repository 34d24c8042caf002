/*
 * Declares static eccentricity test calculations: the maximum deviation, the range of load errors
 * and its result against a maintenance MPE, and an overall result from the indication results and
 * that range result. It also gives the maintenance tolerance for a tolerance and an MPE.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities
{
    public interface IStaticEccentricityCalculationService
    {
        decimal GetMaximumDeviation(IEnumerable<decimal> deviations);

        decimal GetRangeOfErrorFromLoad(IEnumerable<decimal> errorFromLoads);

        TestResult GetRangeResult(decimal? mpeMaintenance, decimal rangeErrorFromLoad);

        TestResult GetResult(IEnumerable<TestResult> indicationResults, TestResult rangeResult);

        decimal? GetMaintenanceTolerance(AwiccTolerance awiccTolerance, decimal? mpe);
    }
}
