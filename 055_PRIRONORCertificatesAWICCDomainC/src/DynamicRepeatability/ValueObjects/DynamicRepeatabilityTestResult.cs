using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects
{
    /// <summary>
    /// What the readings of a dynamic repeatability test give: their mean, spread and systematic
    /// error, the belt speed deviations and the verdicts on each.
    /// </summary>
    public sealed class DynamicRepeatabilityTestResult : ValueObject
    {
        public decimal Mean { get; private set; }

        public Numeric StandardDeviation { get; private set; }

        public decimal SystematicError { get; private set; }

        public decimal? BeltSpeedDeviation { get; private set; }

        public decimal? InfeedBeltSpeedDeviation { get; private set; }

        public decimal? OutfeedBeltSpeedDeviation { get; private set; }

        public TestResult BeltSpeedDeviationResult { get; private set; } = TestResult.NA;

        public TestResult InfeedBeltSpeedDeviationResult { get; private set; } = TestResult.Passed;

        public TestResult OutfeedBeltSpeedDeviationResult { get; private set; } = TestResult.Passed;

        public TestResult Result { get; private set; } = TestResult.NA;

        public TestResult MIDResult { get; private set; } = TestResult.NA;

        public TestResult StandardDeviationResult { get; private set; } = TestResult.NA;

        public TestResult SystematicErrorResult { get; private set; } = TestResult.NA;

        public decimal MinError { get; private set; }

        public decimal MaxError { get; private set; }

        public TestResult MinMaxResult { get; private set; } = TestResult.NA;

        /// <summary> The smallest and largest errors of the readings and their result. </summary>
        public DynamicRepeatabilityObservedError ObservedError => DynamicRepeatabilityObservedError.Create(MinError, MaxError, MinMaxResult);

        public decimal? RecommendedCorrectionFactor { get; private set; }

        private DynamicRepeatabilityTestResult() { }

        /// <summary>
        /// The starting verdicts as the candidate gives them (unknown names fall back to NA); the
        /// figures are computed once the readings are in.
        /// </summary>
        public static DynamicRepeatabilityTestResult Create(DynamicRepeatabilityTestResultsCandidate candidate)
        {
            var result = new DynamicRepeatabilityTestResult();
            if (candidate == null)
                return result;

            result.Mean = candidate.Mean;
            result.StandardDeviation = new Numeric(candidate.StandardDeviation, 16);
            result.SystematicError = candidate.SystematicError;
            result.MinError = candidate.MinError;
            result.MaxError = candidate.MaxError;
            result.RecommendedCorrectionFactor = candidate.RecommendedCorrectionFactor;
            result.Result = Verdict(candidate.Result);
            result.MIDResult = Verdict(candidate.MIDResult);
            result.StandardDeviationResult = Verdict(candidate.StandardDeviationResult);
            result.SystematicErrorResult = Verdict(candidate.SystematicErrorResult);
            result.MinMaxResult = Verdict(candidate.MinMaxResult);
            result.BeltSpeedDeviationResult = Verdict(candidate.BeltSpeedDeviationResult);
            result.InfeedBeltSpeedDeviationResult = Verdict(candidate.InfeedBeltSpeedDeviationResult);
            result.OutfeedBeltSpeedDeviationResult = Verdict(candidate.OutfeedBeltSpeedDeviationResult);
            return result;
        }

        private static TestResult Verdict(string name) =>
            name == null ? TestResult.NA : TestResult.Create(name).Match(r => r, _ => TestResult.NA);

        /// <summary>
        /// Mean, spread and systematic error of the readings against the reference weight; the
        /// readings' own verdicts give the min/max and MID verdicts, and the test passes only when
        /// every verdict that applies passes.
        /// </summary>
        internal void Calculate(IReadOnlyCollection<(decimal Value, decimal Error, TestResult Result, TestResult MIDResult)> readings,
            decimal resolution, decimal referenceWeight, decimal? mpeSystematicError, decimal? mpeStandardDeviation,
            decimal? midMpe, (decimal? Measured, decimal? Infeed, decimal? Outfeed) beltSpeeds, decimal? configuredBeltSpeed,
            IDynamicRepeatabilityCalculationsService calculations, AutomaticWeighingType automaticWeighingType)
        {
            if (readings == null) throw new ArgumentNullException(nameof(readings));
            if (calculations == null) throw new ArgumentNullException(nameof(calculations));

            var values = readings.Select(r => r.Value).ToList();
            Mean = calculations.CalculateMean(values, resolution);
            StandardDeviation = calculations.CalculateStandardDeviation(values, resolution);
            SystematicError = calculations.CalculateSystematicError(values, referenceWeight);
            SystematicErrorResult = calculations.CalculateSystematicErrorResult(SystematicError, mpeSystematicError, automaticWeighingType);
            StandardDeviationResult = calculations.CalculateStandardDeviationResult(values, resolution, mpeStandardDeviation);

            MinError = readings.Count == 0 ? 0 : readings.Min(r => r.Error);
            MaxError = readings.Count == 0 ? 0 : readings.Max(r => r.Error);
            MinMaxResult = mpeSystematicError.HasValue ? Worst(readings.Select(r => r.Result)) : TestResult.NA;
            MIDResult = midMpe.HasValue ? Worst(readings.Select(r => r.MIDResult == TestResult.Warning ? TestResult.Passed : r.MIDResult)) : TestResult.NA;

            BeltSpeedDeviation = calculations.CalculateBeltSpeedDeviation(beltSpeeds.Measured, configuredBeltSpeed);
            InfeedBeltSpeedDeviation = calculations.CalculateBeltSpeedDeviation(beltSpeeds.Infeed, configuredBeltSpeed);
            OutfeedBeltSpeedDeviation = calculations.CalculateBeltSpeedDeviation(beltSpeeds.Outfeed, configuredBeltSpeed);
            BeltSpeedDeviationResult = configuredBeltSpeed.HasValue ? TestResult.Passed : TestResult.NA;

            // A reading on its limit (a Warning) passes the test and its MID verdict, as the static tests take it and as the progress and
            // MID screens read a test (Passed or not).
            var worst = Worst(new[] { SystematicErrorResult, StandardDeviationResult, MinMaxResult });
            Result = worst == TestResult.Warning ? TestResult.Passed : worst;
        }

        internal void SetRecommendedCorrectionFactor(decimal? value) => RecommendedCorrectionFactor = value;

        /// <summary>
        /// Failed before Warning before Passed; NA where no verdict applies.
        /// </summary>
        private static TestResult Worst(IEnumerable<TestResult> results)
        {
            var applied = results.Where(r => r != null && r != TestResult.NA).ToList();
            if (applied.Count == 0) return TestResult.NA;
            if (applied.Contains(TestResult.Failed)) return TestResult.Failed;
            return applied.Contains(TestResult.Warning) ? TestResult.Warning : TestResult.Passed;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Mean;
            yield return StandardDeviation;
            yield return SystematicError;
            yield return Result;
            yield return MIDResult;
        }
    }
}
