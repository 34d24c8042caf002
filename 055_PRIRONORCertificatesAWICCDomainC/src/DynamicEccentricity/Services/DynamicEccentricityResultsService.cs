/*
 * Turns recorded indications into rounded statistics and pass/fail verdicts for dynamic
 * eccentricity tests. The mean and the standard deviation are both rounded by Numeric, using a
 * precision taken from the resolution. The deviation error is the rounded mean minus the reference
 * weight. Each verdict returns NA when its limit is null; otherwise it compares absolute values
 * with the limit, and a value equal to the limit passes. Minimum and maximum errors from the
 * repeatability and eccentricity results are combined the same way, and an empty set counts as
 * zero.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services
{
    public class DynamicEccentricityResultsService : IDynamicEccentricityResultsService
    {
        public decimal GetDeviationError(IEnumerable<decimal> indications, decimal weight, decimal resolution)
        {
            // Subtracts the weight from the already rounded mean, so the error carries that
            // rounding; for example, a rounded mean of 100.3 against a weight of 100 gives 0.3.
            return CalculateMean(indications, resolution) - weight;
        }

        public TestResult CalculateStandardDeviationResult(IEnumerable<decimal> indications, decimal resolution, decimal? mpeStandardDeviation)
        {
            // A missing limit means the check does not apply, not that it failed.
            if (mpeStandardDeviation == null)
                return TestResult.NA;

            return GetStandardDeviation(indications, resolution) <= mpeStandardDeviation.Value
                ? TestResult.Passed
                : TestResult.Failed;
        }

        public TestResult CalculateCheckweigherSystematicErrorResult(decimal? mpeSystematicError, IEnumerable<decimal> indications, decimal weight, decimal resolution)
        {
            if (mpeSystematicError == null)
                return TestResult.NA;

            var error = GetDeviationError(indications, weight, resolution);

            // The sign is dropped, so an error of -0.3 against a limit of 0.3 passes.
            return Math.Abs(error) <= mpeSystematicError.Value
                ? TestResult.Passed
                : TestResult.Failed;
        }

        public TestResult CalculateCatchweigherSystematicErrorResult(IEnumerable<TestResult> testResultList)
        {
            // NA outranks Failed. An empty list yields Passed, because neither Any check is true.
            if (testResultList.Any(d => d == TestResult.NA))
                return TestResult.NA;

            return testResultList.Any(d => d == TestResult.Failed) ?
                TestResult.Failed :
                TestResult.Passed;
        }

        public decimal GetStandardDeviation(IEnumerable<decimal> indications, decimal resolution)
        {
            if (indications == null) throw new ArgumentNullException(nameof(indications));

            var standardDeviation = indications.StandardDeviation();
            // The precision given to Numeric is the resolution's last significant fractional digit
            // position plus two, one more digit than the mean keeps.
            var numeric = new Numeric(standardDeviation, resolution.GetLastSignificantFractionalDigitPosition() + 2);
            return numeric.RoundedValue;
        }

        public decimal CalculateMean(IEnumerable<decimal> indications, decimal resolution)
        {
            if(indications == null) throw new ArgumentNullException(nameof(indications));

            decimal indicationsSum = 0;
            foreach (var indication in indications)
            {
                indicationsSum += indication;
            }
            // An empty sequence gives 0 instead of dividing by zero. The sequence is enumerated
            // for the sum, for Any and for Count, so a lazily produced sequence must yield the
            // same values each time.
            var indicationsMean = indications.Any() ? indicationsSum / indications.Count() : 0;

            var numeric = new Numeric(indicationsMean, resolution.GetLastSignificantFractionalDigitPosition() + 1);
            return numeric.RoundedValue;
        }

        public ValueObjects.DynamicEccentricityObservedError GetEccentricityObservedError(IEnumerable<decimal> errors, decimal? tolerance)
        {
            if (tolerance == null)
            {
                // Without a tolerance, zeros are reported in place of the real spread, together
                // with NA.
                return ValueObjects.DynamicEccentricityObservedError.Create(0, 0, TestResult.NA);
            }
            else
            {
                var (minError, maxError) = GetMinMax(errors);
                var eccentricityResult = GetMinMaxResult(minError, maxError, tolerance);

                return ValueObjects.DynamicEccentricityObservedError.Create(minError, maxError, eccentricityResult);
            }
        }

        private static TestResult GetMinMaxResult(decimal minError, decimal maxError, decimal? tolerance)
        {
            if (tolerance == null)
                return TestResult.NA;

            // Both extremes must fit, so a minimum of -0.4 and a maximum of 0.2 against a
            // tolerance of 0.3 fails.
            return tolerance >= Math.Abs(maxError) && tolerance >= Math.Abs(minError)
                ? TestResult.Passed
                : TestResult.Failed;
        }

        private static (decimal min, decimal max) GetMinMax(IEnumerable<decimal> errors)
        {
            // An empty set returns (0, 0), because Min and Max throw on an empty sequence.
            if (!errors.Any())
            {
                return (0, 0);
            }

            return (errors.Min(), errors.Max());
        }

        public DynamicTestObservedError GetCombinedObservedError(DynamicTestObservedError dRepObservedError, DynamicTestObservedError dEccObservedError, decimal? dEccTolerance)
        {
            if (dEccObservedError == null)
                throw new ArgumentNullException(nameof(dEccObservedError));

            if (dRepObservedError == null)
                throw new ArgumentNullException(nameof(dRepObservedError));

            // Without an eccentricity tolerance, the repeatability error is returned as it is,
            // including its own result.
            if (dEccTolerance == null)
                return dRepObservedError;

            // The four extremes are enough, because the minimum and maximum of the combined errors
            // are among them.
            decimal[] errors = new[] { dRepObservedError.Min, dRepObservedError.Max, dEccObservedError.Min, dEccObservedError.Max };

            var (minError, maxError) = GetMinMax(errors);
            var eccentricityResult = GetMinMaxResult(minError, maxError, dEccTolerance);

            return DynamicTestObservedError.Create(minError, maxError, eccentricityResult);
        }

        public DynamicEccentricityResultsService()
        {
        }
    }
}
