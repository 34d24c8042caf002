using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services
{
    public class StaticRepeatabilityCalculationsService : IStaticRepeatabilityCalculationsService
    {
        /// <summary>
        /// The spread of the signed errors, highest less lowest, rounded to the given places; no
        /// errors give 0.
        /// </summary>
        public decimal GetRangeOfErrorFromLoad(IEnumerable<decimal> errors, int precision)
        {
            if (errors == null)
                throw new ArgumentNullException(nameof(errors));

            var list = errors.ToList();
            return list.Count == 0 ? 0m : Math.Round(list.Max() - list.Min(), precision, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The test fails when one indication failed or when the range of errors is above the MPE;
        /// with no MPE only the indications decide.
        /// </summary>
        public TestResult GetResult(IEnumerable<TestResult> indicationResults, decimal range, decimal? mpe)
        {
            if (indicationResults == null)
                throw new ArgumentNullException(nameof(indicationResults));

            return indicationResults.Any(r => r == TestResult.Failed) || range > mpe
                ? TestResult.Failed
                : TestResult.Passed;
        }

        /// <summary>
        /// Sample standard deviation of the indications, rounded to the given places.
        /// </summary>
        public decimal GetStandardDeviation(IEnumerable<decimal> indications, int precision)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));

            return Math.Round(indications.StandardDeviation(), precision, MidpointRounding.AwayFromZero);
        }
    }
}
