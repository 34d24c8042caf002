/*
 * Computes the figures for a dynamic repeatability test: the pass or fail result of each
 * indication, the mean, the standard deviation, the systematic error and the belt speed deviation.
 * It also checks the latter two statistics against their maximum permissible errors. Precision is
 * derived from the last significant fractional digit of either the resolution or the indications,
 * and rounding is done through Numeric. The methods keep no state.
 * CalculateStandardDeviationResult reuses CalculateStandardDeviation, so both round the value the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    public class DynamicRepeatabilityCalculationsService : IDynamicRepeatabilityCalculationsService
    {
        /// <summary>
        /// A missing reference or indication fails with an error of 0, and a missing tolerance
        /// passes. Otherwise the test fails only when the absolute error exceeds the tolerance. For
        /// example, a reference of 100 with an indication of 100.3 and a tolerance of 0.2 gives an
        /// error of 0.3, which fails, while a tolerance of 0.3 would pass.
        /// </summary>
        public DynamicRepeatabilityIndicationResultReadModel GetIndicationResult(decimal? referenceWeight, decimal? indication, decimal? tolerance)
        {
            if (referenceWeight == null || indication == null)
                return new DynamicRepeatabilityIndicationResultReadModel
                {
                    Error = 0,
                    Result = TestResult.Failed.Name
                };

            var error = Math.Abs(indication.Value - referenceWeight.Value);

            if (tolerance == null)
                return new DynamicRepeatabilityIndicationResultReadModel
                {
                    Error = error,
                    Result = TestResult.Passed.Name
                };

            var result = error > tolerance ? TestResult.Failed : TestResult.Passed;

            return new DynamicRepeatabilityIndicationResultReadModel
            {
                Error = error,
                Result = result.Name
            };
        }

        public Numeric CalculateStandardDeviation(IEnumerable<decimal> indications, decimal resolution)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));

            var standardDeviation = indications.StandardDeviation();
            // First keeps the raw deviation at 16 digits. The rounding that follows works from its
            // RoundedValue.
            var standardDeviationChangeLog = new Numeric(standardDeviation, 16);

            // Keeps two digits beyond the resolution's position. If the resolution reports
            // position 2, the deviation is rounded to 4 digits.
            var representationPrecision = resolution.GetLastSignificantFractionalDigitPosition() + 2;
            var standardDeviationRoundingPrecision = new Numeric(standardDeviationChangeLog.RoundedValue, representationPrecision);

            return standardDeviationRoundingPrecision;
        }

        public decimal CalculateMean(IEnumerable<decimal> indications, decimal resolution)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));

            decimal sum = 0;
            foreach (var d in indications)
            {
                sum += d;
            }

            // An empty sequence gives a mean of 0 instead of dividing by zero. The sequence is
            // enumerated again by Any and Count, after the summing loop.
            var mean = indications.Any() ? sum / indications.Count() : 0;
            // Keeps one digit beyond the resolution's position.
            var meanRoundingPrecision = new Numeric(mean, resolution.GetLastSignificantFractionalDigitPosition() + 1);

            return meanRoundingPrecision.RoundedValue;
        }

        public decimal CalculateSystematicError(IEnumerable<decimal> indications, decimal? referenceWeight)
        {
            if (indications == null)
                throw new ArgumentNullException(nameof(indications));

            if (referenceWeight == null)
                throw new ArgumentNullException(nameof(referenceWeight));

            decimal sum = 0;
            foreach (var d in indications)
            {
                sum += d; 
            }

            var mean = indications.Any() ? sum / indications.Count() : 0;

            var systematicError = mean - referenceWeight.Value;

            // The precision comes from the indications themselves, not from a resolution: it is
            // the finest position among them plus one. An empty sequence gives precision 0, and
            // then the result is minus the reference weight.
            var accuracyDigits = indications.Any() ? indications.Select(d => d.GetLastSignificantFractionalDigitPosition()).Max() + 1 : 0;

            // A zero error is only wrapped and rounded. A non-zero error is first cut to the given
            // number of significant digits and then converted through Numeric's explicit decimal
            // cast. For example, indications of 100.2 and 100.4 against a reference of 100 give a
            // mean of 100.3 and an error of 0.3.
            return systematicError == 0 ? new Numeric(systematicError, accuracyDigits).RoundedValue : (decimal)new Numeric(systematicError.RoundToSignificantDigits(accuracyDigits), accuracyDigits);
        }

        public decimal? CalculateBeltSpeedDeviation(decimal? measuredBeltSpeed, decimal? configuredBeltSpeed)
        {
            if (configuredBeltSpeed == null || measuredBeltSpeed == null)
                return null;

            // The result is signed, so a belt slower than configured gives a negative value. It is
            // rounded to one digit.
            return new Numeric(measuredBeltSpeed.Value - configuredBeltSpeed.Value, 1).RoundedValue;
        }

        public TestResult CalculateSystematicErrorResult(decimal systematicError, decimal? mpeSystematicError, AutomaticWeighingType automaticWeighingType)
        {
            // Catchweighers always get NA, as does any case with no maximum permissible error
            // given.
            if (mpeSystematicError == null || automaticWeighingType == AutomaticWeighingType.Catchweigher)
                return TestResult.NA;

            // The sign of the error is ignored and the limit is inclusive, so an error of -0.3
            // against an MPE of 0.3 passes.
            return Math.Abs(systematicError) <= mpeSystematicError ? TestResult.Passed : TestResult.Failed;
        }

        public TestResult CalculateStandardDeviationResult(IEnumerable<decimal> indications, decimal resolution, decimal? mpeStandardDeviation)
        {
            // This check runs before the deviation is computed. With no MPE, the result is NA even
            // when the indications are null.
            if (mpeStandardDeviation == null)
                return TestResult.NA;

            var standardDeviation = CalculateStandardDeviation(indications, resolution);

            // The comparison uses the deviation already rounded by CalculateStandardDeviation, and
            // a value equal to the MPE passes.
            return standardDeviation.RoundedValue <= mpeStandardDeviation.Value ? TestResult.Passed : TestResult.Failed;
        }
    }
}
