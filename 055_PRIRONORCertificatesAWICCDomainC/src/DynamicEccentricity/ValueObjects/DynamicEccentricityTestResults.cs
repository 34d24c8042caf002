using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects
{
    /// <summary>
    /// Each side's mean, its deviation from the centred (repeatability) mean, its systematic error
    /// against the reference weight and its spread, with their verdicts; the eccentricity error
    /// spans the readings' errors of both sides.
    /// </summary>
    public sealed class DynamicEccentricityTestResults : ValueObject
    {
        public decimal LeftMeanValue { get; private set; }
        public decimal LeftDeviationValue { get; private set; }
        public decimal? LeftSystematicError { get; private set; }
        public decimal? LeftStandardDeviation { get; private set; }
        public TestResult LeftStandardDeviationResult { get; private set; } = TestResult.NA;
        public TestResult LeftSystematicErrorResult { get; private set; } = TestResult.NA;
        public decimal RightMeanValue { get; private set; }
        public decimal RightDeviationValue { get; private set; }
        public decimal? RightSystematicError { get; private set; }
        public decimal? RightStandardDeviation { get; private set; }
        public TestResult RightStandardDeviationResult { get; private set; } = TestResult.NA;
        public TestResult RightSystematicErrorResult { get; private set; } = TestResult.NA;
        public decimal DynamicRepeatabilityMeanValue { get; private set; }
        public DynamicEccentricityObservedError ObservedError { get; private set; }

        private DynamicEccentricityTestResults() { }

        internal static DynamicEccentricityTestResults Create(DynamicEccentricityTestResultsCandidate candidate, decimal repeatabilityMean) =>
            new()
            {
                LeftMeanValue = candidate?.LeftMeanValue ?? 0m,
                LeftDeviationValue = candidate?.LeftDeviationValue ?? 0m,
                RightMeanValue = candidate?.RightMeanValue ?? 0m,
                RightDeviationValue = candidate?.RightDeviationValue ?? 0m,
                DynamicRepeatabilityMeanValue = repeatabilityMean,
                ObservedError = DynamicEccentricityObservedError.Create(0, 0, TestResult.NA)
            };

        internal void Calculate(IReadOnlyCollection<DynamicEccentricityTestIndication> left,
            IReadOnlyCollection<DynamicEccentricityTestIndication> right, DynamicEccentricityTestSetup setup,
            IDynamicEccentricityResultsService results)
        {
            (LeftMeanValue, LeftDeviationValue, LeftSystematicError, LeftStandardDeviation, LeftStandardDeviationResult,
                LeftSystematicErrorResult) = CalculateSide(left, setup, results);
            (RightMeanValue, RightDeviationValue, RightSystematicError, RightStandardDeviation, RightStandardDeviationResult,
                RightSystematicErrorResult) = CalculateSide(right, setup, results);
            ObservedError = results.GetEccentricityObservedError(left.Concat(right).Select(i => i.Error), setup.Tolerance);
        }

        private (decimal, decimal, decimal?, decimal?, TestResult, TestResult) CalculateSide(
            IReadOnlyCollection<DynamicEccentricityTestIndication> side, DynamicEccentricityTestSetup setup,
            IDynamicEccentricityResultsService results)
        {
            var values = side.Select(i => i.Value.RoundedValue).ToList();
            var resolution = side.Select(i => i.Value.IncrementDeltaStep ?? 0m).Where(s => s > 0).DefaultIfEmpty(0m).Min();
            var isCheckweigher = setup.AutomaticWeighingType == AutomaticWeighingType.Checkweigher.Name;

            var mean = results.CalculateMean(values, resolution);
            var deviation = results.GetDeviationError(values, DynamicRepeatabilityMeanValue, resolution);
            var systematicError = results.GetDeviationError(values, setup.ReferenceWeight, resolution);
            var standardDeviation = values.Count > 1 ? results.GetStandardDeviation(values, resolution) : (decimal?)null;
            var standardDeviationResult = values.Count > 1
                ? results.CalculateStandardDeviationResult(values, resolution, setup.StandardDeviationTolerance)
                : TestResult.NA;
            var systematicErrorResult = isCheckweigher
                ? results.CalculateCheckweigherSystematicErrorResult(setup.Tolerance, values, setup.ReferenceWeight, resolution)
                : results.CalculateCatchweigherSystematicErrorResult(side.Select(i => i.Result).ToList());
            return (mean, deviation, systematicError, standardDeviation, standardDeviationResult, systematicErrorResult);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return LeftMeanValue;
            yield return RightMeanValue;
            yield return LeftDeviationValue;
            yield return RightDeviationValue;
            yield return DynamicRepeatabilityMeanValue;
        }
    }
}
