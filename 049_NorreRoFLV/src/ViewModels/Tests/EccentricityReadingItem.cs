using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// One platter point of an eccentricity test: the indication (and the delta of the
    /// substitution method) entered at the point; its error and verdict come from
    /// <see cref="EccentricityReadingItemCalculations"/>.
    /// </summary>
    public class EccentricityReadingItem : BaseValidatingViewModel, IEccentricityReadingItemData
    {
        private readonly EccentricityReadingItemCalculations _calculations;
        private double? _indication;
        private double? _delta;
        private IndicationResult? _lastResult;

        public event EventHandler<IndicationResult?> ResultChanged;

        public EccentricityReadingItem(IEccentricityTestViewModel testModelData, int position)
        {
            TestModelData = testModelData ?? throw new ArgumentNullException(nameof(testModelData));
            Position = position;
            _calculations = new EccentricityReadingItemCalculations(this);
            // A new point starts at the load, so an untouched point reads as the load itself.
            _indication = testModelData.WeightApplied;
        }

        public IEccentricityTestViewModel TestModelData { get; }

        public int Position { get; }

        public double? Indication
        {
            get => _indication;
            set
            {
                _indication = value;
                RaiseResultChanged(nameof(Indication));
            }
        }

        /// <summary>Only the size of the delta is kept.</summary>
        public double? Delta
        {
            get => _delta;
            set
            {
                _delta = value == null ? (double?)null : Math.Abs(value.Value);
                RaiseResultChanged(nameof(Delta));
            }
        }

        public bool DeltaVisible => TestModelData.Method?.Value == FlvTestMethod.SubstitutionMethod;

        public double Interval => _calculations.Interval;
        public string IntervalFormat => Interval.GetFormatString();
        public double DeltaInterval => _calculations.DeltaInterval;
        public string DeltaIntervalFormat => DeltaInterval.GetFormatString();
        public string ErrorFormat => DeltaInterval.GetFormatString();

        public double? WeighError => _calculations.WeighError;

        public IndicationResult? Result => _calculations.GetResult().Item1;

        /// <summary>The error sits on its limit (the verdict is a warning).</summary>
        public bool OnLimit => _calculations.GetResult().Item2;

        /// <summary>Re-reads the values that follow the test (load, method, accuracy of zero).</summary>
        public void Refresh()
        {
            RaisePropertyChanged(nameof(DeltaVisible));
            RaisePropertyChanged(nameof(Interval));
            RaisePropertyChanged(nameof(IntervalFormat));
            RaisePropertyChanged(nameof(WeighError));
            RaisePropertyChanged(nameof(Result));
            NotifyResult();
        }

        public void Restore(EccentricityReading reading)
        {
            _delta = reading.Delta;
            _indication = reading.Indication;
            _lastResult = Result;
            Refresh();
        }

        public EccentricityReading GetReading() => new EccentricityReading
        {
            TestPoint = Position,
            Indication = new NumberDisplay(Indication, IntervalFormat),
            Delta = Delta == null ? null : new NumberDisplay(Delta, DeltaIntervalFormat),
            Error = WeighError == null ? null : new NumberDisplay(WeighError, ErrorFormat),
            Result = Result,
        };

        private void RaiseResultChanged(string property)
        {
            RaisePropertyChanged(property);
            RaisePropertyChanged(nameof(WeighError));
            RaisePropertyChanged(nameof(Result));
            NotifyResult();
            TestModelData.OnReadingChanged();
        }

        private void NotifyResult()
        {
            var result = Result;
            if (result == _lastResult) return;
            _lastResult = result;
            ResultChanged?.Invoke(this, result);
        }

        public override void UpdateParentErrors() => RaisePropertyChanged(() => Messages);

        public override void UpdateParentMessages() => RaisePropertyChanged(() => Messages);

        public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();
    }
}
