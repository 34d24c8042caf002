using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication
{
    /// <summary>
    /// Error and verdict of one error-of-indication point. The error is I - L, or with the e = d
    /// (change-point) method I + e/2 - delta - L; it is corrected by the error at zero (the
    /// accuracy of zero, when measured), rounded to the error readability and judged against the
    /// MPE of the load (an error on the limit is a warning).
    /// </summary>
    internal class ErrorOfIndicationReadingCalculations
    {
        private readonly IErrorOfIndicationReadingViewModelData _data;
        private readonly IEccentricityCalculation _mpe;

        public ErrorOfIndicationReadingCalculations(IErrorOfIndicationReadingViewModelData data, IEccentricityCalculation mpe)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
            _mpe = mpe ?? throw new ArgumentNullException(nameof(mpe));
        }

        /// <summary>The e = d method finds the change point with small added weights (the delta).</summary>
        public static bool UsesDelta(FlvTestMethod? method) => method == FlvTestMethod.EEqualD;

        private Range TestRange => _data.IsMultiRange ? _data.CurrentRange : _data.CurrentWeightRange;

        public double Verification => TestRange?.Verification?.ActualValue ?? 1;

        public double? WeighError
        {
            get
            {
                if (_data.Indication == null || _data.Method == null) return null;
                double error;
                if (UsesDelta(_data.Method))
                {
                    if (_data.Delta == null) return null;
                    error = _data.Indication.Value + 0.5 * Verification - _data.Delta.Value - _data.WeightApplied;
                }
                else
                {
                    error = _data.Indication.Value - _data.WeightApplied;
                }
                error -= _data.ErrorAoZ ?? 0;
                return error.RoundToProperNearest(_data.ErrorReadability);
            }
        }

        public double MPE => _mpe.MPE;

        public IndicationResult? Result
        {
            get
            {
                var error = WeighError;
                if (error == null) return null;
                var size = Math.Abs(error.Value);
                if (size.AlmostEqual(MPE)) return IndicationResult.Warn;
                return size < MPE ? IndicationResult.Pass : IndicationResult.Fail;
            }
        }
    }
}
