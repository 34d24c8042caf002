using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// Error and verdict of one eccentricity point. The error at the point is I - L, or with the
    /// substitution (change-point) method I + e/2 - delta - L; it is taken relative to zero, less
    /// the accuracy-of-zero error, rounded to e/10, and judged against the test's MPE at the load
    /// (an error on the limit is a warning).
    /// </summary>
    public class EccentricityReadingItemCalculations : IEccentricityReadingItemCalculations
    {
        private readonly IEccentricityReadingItemData _data;

        public EccentricityReadingItemCalculations(IEccentricityReadingItemData data)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
        }

        private IEccentricityTestViewModel Test => _data.TestModelData;

        private Range TestRange => Test.IsMultiRange ? Test.CurrentTestRange : Test.CurrentWeightRange;

        private double Verification => TestRange?.Verification?.ActualValue ?? 1;

        private bool IsSubstitution => Test.Method?.Value == FlvTestMethod.SubstitutionMethod;

        public double? WeighError
        {
            get
            {
                if (_data.Indication == null || Test.Method == null) return null;
                double error;
                if (IsSubstitution)
                {
                    if (_data.Delta == null) return null;
                    error = _data.Indication.Value + 0.5 * Verification - _data.Delta.Value - Test.WeightApplied;
                }
                else
                {
                    error = _data.Indication.Value - Test.WeightApplied;
                }
                error -= Test.AccuracyOfZero?.ErrorAoz ?? 0;
                return error.RoundToProperNearest(DeltaInterval);
            }
        }

        public Tuple<IndicationResult?, bool> GetResult()
        {
            var error = WeighError;
            if (error == null) return Tuple.Create((IndicationResult?)null, false);
            var size = Math.Abs(error.Value);
            if (size.AlmostEqual(Test.MPE)) return Tuple.Create((IndicationResult?)IndicationResult.Warn, true);
            return Tuple.Create((IndicationResult?)(size < Test.MPE ? IndicationResult.Pass : IndicationResult.Fail), false);
        }

        /// <summary>The indication is entered in verification intervals, or in readability steps with the shift method.</summary>
        public double Interval => IsSubstitution ? Verification : TestRange?.Readability?.ActualValue ?? Verification;

        public double DeltaInterval => Verification / 10;
    }
}
