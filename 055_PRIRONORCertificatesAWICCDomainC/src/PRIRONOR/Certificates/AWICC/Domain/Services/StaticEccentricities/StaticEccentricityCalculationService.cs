/*
 * Evaluates a static eccentricity test. It takes the largest absolute deviation and the spread of
 * errors from load, then derives the maintenance tolerance from the MPE for the chosen tolerance
 * scheme. The spread is compared with that tolerance, and the indication results and range result
 * are combined into a pass or fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities
{
    public class StaticEccentricityCalculationService : IStaticEccentricityCalculationService
    {
        private readonly IAwiccStaticToleranceService _tolerances;

        public StaticEccentricityCalculationService(IAwiccStaticToleranceService tolerances)
        {
            _tolerances = tolerances ?? throw new ArgumentNullException(nameof(tolerances));
        }

        /// <summary>
        /// Returns the largest magnitude, so −0.3 and 0.2 give 0.3; LINQ Max throws on an empty
        /// sequence.
        /// </summary>
        public decimal GetMaximumDeviation(IEnumerable<decimal> deviations) => deviations.Select(d => Math.Abs(d))
            .Max();

        /// <summary>
        /// Enumerates the sequence twice, once for Max and once for Min, and throws when it is
        /// empty.
        /// </summary>
        public decimal GetRangeOfErrorFromLoad(IEnumerable<decimal> errorFromLoads) =>
            Math.Abs(errorFromLoads.Max() - errorFromLoads.Min());

        /// <summary>
        /// Without a tolerance the test passes, a spread exactly equal to it is a Warning, and only
        /// a larger spread fails.
        /// </summary>
        public TestResult GetRangeResult(decimal? mpeMaintenance, decimal rangeErrorFromLoad)
        {
            if (!mpeMaintenance.HasValue)
            {
                return TestResult.Passed;
            }

            if (rangeErrorFromLoad == mpeMaintenance.Value)
            {
                return TestResult.Warning;
            }

            return rangeErrorFromLoad > mpeMaintenance.Value ? TestResult.Failed : TestResult.Passed;
        }

        /// <summary>
        /// Null MPE passes through as null. OimlInitial rounds double the MPE. OimlInService rounds
        /// only when the last significant fractional digit position is 0, else keeps the MPE. Any
        /// other scheme returns null, which makes GetRangeResult pass.
        /// </summary>
        public decimal? GetMaintenanceTolerance(AwiccTolerance awiccTolerance, decimal? mpe)
        {
            if (!mpe.HasValue)
            {
                return mpe;
            }

            if (awiccTolerance == AwiccTolerance.OimlInitial)
            {
                return _tolerances.RoundedMpeFromValue(mpe.Value * 2);
            }

            if (awiccTolerance == AwiccTolerance.OimlInService)
            {
                return (mpe.Value.GetLastSignificantFractionalDigitPosition()) == 0
                    ? _tolerances.RoundedMpeFromValue(mpe.Value)
                    : mpe;
            }

            return null;
        }

        /// <summary>
        /// A Warning range result does not fail the test; only a Failed indication or a Failed
        /// range result does.
        /// </summary>
        public TestResult GetResult(IEnumerable<TestResult> indicationResults, TestResult rangeResult)
        {
            if (indicationResults.Any(d => d == TestResult.Failed) || rangeResult == TestResult.Failed)
            {
                return TestResult.Failed;
            }

            return TestResult.Passed;
        }
    }
}
