/*
 * A view-model row for a single repeatability reading that holds an entered indication and delta
 * and reports the resulting error and result. Both setters notify bindings, flag the parent test
 * as having values unless it is resetting, and ask the parent to update its range. The step sizes
 * for editing values come from the parent's test method, readability and range verification.
 * GetReading and Restore convert the row to and from a stored RepeatabilityReading.
 */
using NorreRo.Core.ViewModels;
using NorreRo.FLV.ViewModels.Tests.Repeatability;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using System;
using System.Linq.Expressions;

namespace NorreRo.FLV.ViewModels.Tests
{
    public class RepeatabilityReadingItem : BaseWeighingReadingViewModel<RepeatabilityTestViewModel, IFLVCertificate>, IRepeatabilityReadingItemData
    {
        /// <summary>
        /// Built with this row, so WeighError and Result are computed from the row's current values
        /// on each read.
        /// </summary>
        readonly RepeatabilityReadingItemCalculations _calculations;

        private double? _indication;
        private double? _delta;


        /// <summary>
        /// Gives the calculations access to the parent through its data interface only.
        /// </summary>
        IRepeatabilityTestViewModelData IRepeatabilityReadingItemData.TestViewModel { get { return TestViewModel; } }

        public RepeatabilityReadingItem(RepeatabilityTestViewModel testViewModel) : base(testViewModel)
        {
            _calculations = new RepeatabilityReadingItemCalculations(this);
        }

        public virtual double? Indication
        {
            get { return _indication; }
            set
            {
                // A non-null value below MinIndication is dropped and the previous value stays.
                // Null is always accepted and clears the reading.
                if (value.HasValue && value < MinIndication)
                    return;
                _indication = value;
                // WeighError and Result are derived, so they are re-raised whenever an input
                // changes.
                RaisePropertyChanged("WeighError");
                RaisePropertyChanged("Result");
                //Prevent unnecessary calls when reseting readings
                if (!TestViewModel.ResettingReadings)
                    TestViewModel.ValuesEntered = true;
                RaisePropertyChanged(() => Indication);
                RaisePropertyChanged(() => IndicationIncrement);
                RaisePropertyChanged(() => IndicationDecrement);
                TestViewModel.UpdateRange();
            }
        }

        public bool HasIndication => Indication.HasValue;

        public double? IndicationIncrement
        {
            get
            {
                // When a readability and verification are both present and readability is finer,
                // ASTM steps by readability. If either is null the comparison is false and
                // Interval is used.
                if (TestViewModel.Method.Value == FlvTestMethod.ASTM)
                {
                    var readability = IndicationReadability;
                    var verification = IndicationVerification;
                    if (readability < verification)
                        return IndicationReadability;
                }

                return Interval;
            }
        }
        public double? IndicationDecrement { get { return IndicationIncrement; } }

        double? IndicationReadability { get { return TestViewModel.Readability.Actual; } }
        double? IndicationVerification { get { return TestViewModel.RangeVerification.Actual; } }

        /// <summary>
        /// A plain field with no notification, so changing it does not re-check an indication
        /// already stored.
        /// </summary>
        public double MinIndication;
        public double MinDelta { get { return 0; } }

        public virtual double? Delta
        {
            get { return _delta; }
            set
            {
                // Only the magnitude is kept, so an entered -0.3 is stored as 0.3.
                _delta = (value != null) ? (double?)Math.Abs(value.Value) : null;
                RaisePropertyChanged("WeighError");
                RaisePropertyChanged("Result");

                //Prevent unnecessary calls when reseting readings
                if (!TestViewModel.ResettingReadings)
                    TestViewModel.ValuesEntered = true;

                RaisePropertyChanged(() => Delta);
                TestViewModel.UpdateRange();
            }
        }

        public double Interval
        {
            get
            {
                double? interval;
                // The cases that use verification step by one full verification interval. The
                // other listed cases step by readability when it is finer, and otherwise by a
                // tenth of verification. For example, with a verification of 0.01, a readability
                // of 0.005 gives 0.005, and a readability of 0.01 gives 0.001.
                switch (TestViewModel.Method.Value)
                {
                    case FlvTestMethod.NTEP:
                    // The repeatability screen's load methods and the error-of-indication methods
                    // that read in verification intervals (a substitution point's repeatability).
                    case FlvTestMethod.TwoLoad:
                    case FlvTestMethod.TwoLoad2:
                    case FlvTestMethod.FourLoad:
                    case FlvTestMethod.Scheet:
                    case FlvTestMethod.EEqualD:
                    case FlvTestMethod.Quickly:
                        interval = (double?)TestViewModel.RangeVerification;
                        break;
                    case FlvTestMethod.ASTM:
                    case FlvTestMethod.OIML:
                    case FlvTestMethod.OneTenthE:
                        var readability = IndicationReadability;
                        var verification = IndicationVerification;
                        interval = readability < verification ? IndicationReadability : (double?)TestViewModel.RangeVerification / 10;
                        break;
                    default:
                        // Any other method has no defined interval, so reading Interval throws.
                        throw new InvalidOperationException(String.Format("{0} not intended to calculate interval with Method value: {1}", "Interval", TestViewModel.Method.Value));
                }
                // Reading Interval also stores the current range's verification in Verification,
                // or 1 when there is no range.
                this.Verification = TestViewModel.CurrentRange?.Verification ?? 1;
                return interval ?? 1;
            }
        }
        public string IntervalFormat { get { return Interval.GetFormatString(); } }

        /// <summary>
        /// Always a tenth of the range verification, so a verification of 0.1 gives a delta step of
        /// 0.01.
        /// </summary>
        public double DeltaInterval { get { return (double)TestViewModel.RangeVerification / 10; } }
        public string DeltaIntervalFormat { get { return DeltaInterval.GetFormatString(); } }

        public bool DeltaVisible
        {
            get { return TestViewModel.DeltaVisible; }
        }


        public double? WeighError { get { return _calculations.WeighError; } }

        public IndicationResult? Result { get { return _calculations.Result; } }


        public RepeatabilityReading GetReading()
        {
            var reading = new RepeatabilityReading();
            reading.Delta = Delta;
            reading.Error = WeighError;
            // Error and indication are formatted with the precision of a tenth of verification
            // when they are present.
            if (reading.Error != null)
                reading.Error.Format = this.VerificationDivByTenFormatString;
            reading.Indication = Indication;
            if (reading.Indication != null)
                reading.Indication.Format = this.VerificationDivByTenFormatString;
            reading.Result = this.Result;
            return reading;
        }

        public void Restore(RepeatabilityReading reading)
        {
            // Values go through the setters, so notifications and UpdateRange run for each one. An
            // indication below MinIndication is not restored.
            Delta = reading.Delta;
            Indication = reading.Indication;
        }

        public override void UpdateParentErrors()
        {
            // Both error and message updates resolve to a single Messages notification.
            RaisePropertyChanged("Messages");
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged("Messages");
        } 

        internal void Refresh()
        {
            // Re-raises the bindings for the inputs without changing or re-checking the stored
            // values.
            RaisePropertyChanged(() => Indication);
            RaisePropertyChanged(() => Delta);
        }
    }
}
