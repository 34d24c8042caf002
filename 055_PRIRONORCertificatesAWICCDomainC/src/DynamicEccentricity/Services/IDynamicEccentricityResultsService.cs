/*
 * Statistical helpers for dynamic eccentricity results. They compute means, deviation errors and
 * standard deviations over sequences of indications, and each of these takes a resolution. Further
 * methods turn those figures and their limits into TestResult or observed-error values.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services
{
    public interface IDynamicEccentricityResultsService
    {
        decimal CalculateMean(IEnumerable<decimal> indications, decimal resolution);
        decimal GetDeviationError(IEnumerable<decimal> indications, decimal weight, decimal resolution);
        decimal GetStandardDeviation(IEnumerable<decimal> indications, decimal resolution);

        /// <summary>
        /// The mpe standard deviation limit is nullable, so the result has to cover the case where
        /// no limit is supplied.
        /// </summary>
        TestResult CalculateStandardDeviationResult(IEnumerable<decimal> indications, decimal resolution, decimal? mpeStandardDeviation);

        DynamicEccentricityObservedError GetEccentricityObservedError(IEnumerable<decimal> errors, decimal? tolerance);

        /// <summary>
        /// Merges the repeatability and eccentricity observed errors into one value; the
        /// eccentricity tolerance is optional.
        /// </summary>
        DynamicTestObservedError GetCombinedObservedError(
            DynamicTestObservedError dRepObservedError,
            DynamicTestObservedError dEccObservedError, 
            decimal? dEccTolerance);

        TestResult CalculateCatchweigherSystematicErrorResult(IEnumerable<TestResult> testResultList);

        TestResult CalculateCheckweigherSystematicErrorResult(decimal? mpeSystematicError, IEnumerable<decimal> indications, decimal weight, decimal resolution);
    }
}
