using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// One tare accuracy test (manual or preset) of a range: the weight applied over the tare, the
    /// indication and, for the electronic (change-point) method, the added small weights; the tare
    /// error is the indication less the load (plus half an interval less the added weights when
    /// the delta is used), and the test fails when it exceeds the maximum permissible error.
    /// </summary>
    public class TareViewModel : FLVBaseViewModel, ITareViewModel
    {
        private readonly OtherTestsAccuracy _parent;
        private readonly Range _range;
        private double _weightApplied;
        private double _indication;
        private double? _delta;
        private bool _naChecked;
        private FlvTestMethod? _method;

        public TareViewModel(OtherTestsAccuracy parent, Range range, TareType tareType)
            : base(parent.CurrentCertificate, parent.ScreenName)
        {
            _parent = parent;
            _range = range;
            TareType = tareType;
            AddIsValidListener(parent);
        }

        public override FLVScreen ScreenType => _parent.ScreenType;

        public TareType TareType { get; }

        public string Title => Translations[TareType == TareType.Manual ? "ManualTare" : "PresetTare"];

        /// <summary>The range's verification interval.</summary>
        public double Interval => _range.Verification?.ActualValue ?? 0;

        public double WeightApplied
        {
            get => _weightApplied;
            set
            {
                _weightApplied = value;
                RaiseResultChanged(() => WeightApplied);
            }
        }

        public double WeightAppliedInterval => Interval;
        public double WeightAppliedMax => _parent.WeightAppliedMax;
        public double WeightAppliedMin => _parent.WeightAppliedMin;

        public bool WeightAppliedInRange(double weightApplied) =>
            weightApplied.GreaterThanOrAlmostEqual(WeightAppliedMin) && weightApplied.LessThanOrAlmostEqual(WeightAppliedMax);

        /// <summary>A weight finer than the range's readability cannot be shown by the instrument.</summary>
        public bool IsFinerThanReadability(double weightApplied)
        {
            var readability = _range.Readability?.ActualValue ?? 0;
            if (readability <= 0) return false;
            var steps = weightApplied / readability;
            return !steps.AlmostEqual(System.Math.Round(steps));
        }

        public string Unit => CurrentCertificate.Device.UnitOfMeasure;

        public FlvTestMethod? Method
        {
            get => _method;
            set
            {
                _method = value;
                RaisePropertyChanged(() => Method);
                RaiseResultChanged(() => DeltaVisible);
            }
        }

        /// <summary>The added weights are entered for the electronic method, or while no method is chosen.</summary>
        public bool DeltaVisible => Method == null || Method == FlvTestMethod.Electronic;

        public double Indication
        {
            get => _indication;
            set
            {
                _indication = value;
                RaiseResultChanged(() => Indication);
            }
        }

        public double IndicationMin => 0;
        public double IndicationInterval => Interval;
        public string IndicationFormat => Interval.GetFormatString();
        public double IndicationIncrement => Interval;
        public double IndicationDecrement => -Interval;

        public double? Delta
        {
            get => _delta;
            set
            {
                _delta = value;
                RaiseResultChanged(() => Delta);
            }
        }

        public double DeltaInterval => Interval / 10;
        public string DeltaFormat => DeltaInterval.GetFormatString();
        public double DeltaMinimum => 0;

        /// <summary>
        /// The maximum permissible error at the weight applied: 1, 2 or 3 verification intervals
        /// by the class's load bands (e.g. class III up to 500 e, 2000 e, above), halved outside a
        /// periodic inspection.
        /// </summary>
        public double Mpe
        {
            get
            {
                if (Interval <= 0) return 0;
                double band1;
                switch (CurrentCertificate.Device.Class)
                {
                    case "I": band1 = 50_000; break;
                    case "II": band1 = 5_000; break;
                    case "IIII": band1 = 50; break;
                    default: band1 = 500; break;
                }
                var ratio = WeightApplied / Interval;
                double multiplier = ratio.LessThanOrAlmostEqual(band1) ? 1 : ratio.LessThanOrAlmostEqual(band1 * 4) ? 2 : 3;
                if (CurrentCertificate.InspectionData.InspectionType != TypeOfInspection.Periodic) multiplier /= 2;
                return multiplier * Interval;
            }
        }

        public string MpeFormat => Interval.GetFormatString();

        /// <summary>Indication less the load; with the delta, the change-point error I + e/2 - delta - L.</summary>
        public double? TareError
        {
            get
            {
                if (NaChecked) return null;
                if (!DeltaVisible) return Indication - WeightApplied;
                if (Delta == null) return null;
                return Indication + Interval / 2 - Delta.Value - WeightApplied;
            }
        }

        public string TareErrorFormat => DeltaInterval.GetFormatString();

        public IndicationResult? Result
        {
            get
            {
                var error = TareError;
                if (error == null) return null;
                return System.Math.Abs(error.Value).LessThanOrAlmostEqual(Mpe) ? IndicationResult.Pass : IndicationResult.Failed;
            }
        }

        public bool NaChecked
        {
            get => _naChecked;
            set
            {
                _naChecked = value;
                RaiseResultChanged(() => NaChecked);
                ValidateProperty(() => WeightApplied);
                ValidateProperty(() => Delta);
            }
        }

        public override void UpdateParentErrors()
        {
            _parent.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _parent.UpdateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();

        private void RaiseResultChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> property)
        {
            RaisePropertyChanged(property);
            RaisePropertyChanged(() => Mpe);
            RaisePropertyChanged(() => TareError);
            RaisePropertyChanged(() => Result);
            ValidateProperty(() => Result);
        }
    }
}
