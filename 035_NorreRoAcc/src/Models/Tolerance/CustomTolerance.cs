using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Acc.Models.Tolerance
{
    /// <summary>
    /// A limit the customer gives for the point (customer annex), entered by the technician or
    /// imported with the specification, shown in the step of the range the load falls in. A limit
    /// finer than that step is cut to zero: the point then has no usable limit until one is entered.
    /// </summary>
    public class CustomTolerance : ToleranceBase
    {
        private readonly Func<double?> _deviation;
        private double? _toleranceValue;
        private bool _isToleranceEditable;

        public CustomTolerance(IAccCertificate certificate, ToleranceType certificateTolerance, Options certificateOption, Action updateMaximumDeviation,
            Func<double?> deviation, double? testLoad, IAccDevice device, DisplayMode displayMode, TestType? currentTest, int testPoint)
            : base(certificate, certificateTolerance, certificateOption, updateMaximumDeviation, testLoad, null, null, displayMode, device, currentTest, true, testPoint)
        {
            _deviation = deviation;
            ToleranceReadability = BoundaryReadability;
        }

        /// <summary> The given limit was finer than the step it is shown in and was cut to zero. </summary>
        public bool ToleranceAdjustedToZero { get; private set; }

        public override ToleranceType Type => ToleranceType.Customer;

        public override bool TareEnabled => true;

        public override bool ShowAdjustableTolerance => true;

        public override bool IsToleranceEditable
        {
            get => _isToleranceEditable;
            set => SetIsToleranceEditable(value);
        }

        public override double? ToleranceValue
        {
            get => _toleranceValue;
            set
            {
                var step = ToleranceReadability;
                var rounded = value.HasValue && step > 0 ? value.Value.RoundToNearest(step) : value;
                ToleranceAdjustedToZero = value > 0 && rounded.HasValue && rounded.Value.AlmostEqual(0);
                _toleranceValue = rounded;
                RaisePropertyChanged(() => ToleranceValue);
                RaisePropertyChanged(() => ToleranceAdjustedToZero);
                RefreshToleranceDeviationResult();
            }
        }

        public override object Clone() =>
            new CustomTolerance(_certificate, certificateToleranceAnnex, certificateOption, _updateMaximumDeviation, _deviation, TestLoad, _device, DisplayMode, CurrentTest, TestPoint)
            {
                ToleranceValue = ToleranceValue,
            };

        /// <summary> Within the limit when the deviation's size does not exceed it. </summary>
        public override int CompareTolerance()
        {
            var deviation = _deviation?.Invoke();
            if (ToleranceValue == null || deviation == null)
                return -1;
            return ToleranceValue.Value.AlmostCompare(Math.Abs(deviation.Value));
        }

        public override void SetIsToleranceEditable(bool value)
        {
            _isToleranceEditable = value;
            RaisePropertyChanged(() => IsToleranceEditable);
        }

        public override IEnumerable<RangeTolerance> GetToleranceRanges()
        {
            yield break;
        }
    }
}
