/*
 * Holds one platter position's row of the eccentricity test: the AOZ and eccentricity indications
 * and deltas the user types in, plus the errors and result computed from them by the injected
 * calculation object. Every input setter reruns the chain of errors and then the result. Only
 * setters on the AOZ side recompute AOZError, which the eccentricity error subtracts. Weights,
 * verification, readability and MPE are not typed here: UpdateAOZ and UpdateEccentricity copy them
 * from the weight-setting view models and refresh the errors, intervals and format strings. Result
 * changes and indication edits are reported through events.
 */
using PRIRONOR.Certificates.FLV.Models;
using System;
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
    public class EccentricityNonTruckAOZReadingItem : BaseViewModel, IEccentricityNonTruckAOZReadingItem
    {
        private double? _aOZindication;
        private double? _aOZdelta;
        private double? _eccentricityindication;
        private double? _eccentricitydelta;
        private double? _eccentricityError;
        private double? _aOZError;
        private double _aOZInterval;
        private double _eccentricityInterval;
        private double _aOZDeltaInterval;
        private double _eccentricityDeltaInterval;
        private IndicationResult? _eccentricityResult;

        /// <summary>
        /// A null calculations argument is rejected at once, because every setter calls into it.
        /// The method set here can later be replaced through UpdateTestMethod.
        /// </summary>
        public EccentricityNonTruckAOZReadingItem(IEccentricityNonTruckAOZReadingCalculation calculations,
            FlvTestMethod? method, int position)
        {
            if (calculations == null)
            {
                throw new ArgumentNullException(nameof(calculations));
            }

            _calculations = calculations;

            Position = position;
            TestMethod = method;
        }

        public int Position { get; }

        /// <summary>
        /// Example: position 3 shows as "P3".
        /// </summary>
        public string PositionName => $"P{Position}";

        public double MinEccentricityIndication => 0;

        public double MinAOZIndication => 0;

        public double? EccentricityIndication
        {
            get => _eccentricityindication;
            set
            {
                _eccentricityindication = value;
                RaisePropertyChanged(nameof(EccentricityIndication));

                // AOZError is not recomputed here, because it does not depend on the eccentricity
                // indication; the value already held is reused.
                EccentricityError = _calculations.GetEccentricityError(TestMethod, EccentricityWeightApplied, EccentricityVerification, AOZError,
                    EccentricityIndication, EccentricityDelta, EccentricityErrorReadability);
                EccentricityResult = _calculations.GetEccentricityResult(EccentricityError, EccentricityMpe);
                // IndicationChanged is raised only by the two indication setters, not by the delta
                // setters or the update methods.
                OnIndicationChanged();
            }
        }

        public event EventHandler<IndicationResult?> EccentricityResultChanged;

        private void OnEccentricityResultChanged(IndicationResult? indicationResult)
        {
            EccentricityResultChanged?.Invoke(this, indicationResult);
        }

        public event EventHandler IndicationChanged;

        private void OnIndicationChanged()
        {
            IndicationChanged?.Invoke(this, EventArgs.Empty);
        }

        public double? EccentricityDelta
        {
            get => _eccentricitydelta;
            set
            {
                _eccentricitydelta = value;

                RaisePropertyChanged(nameof(EccentricityDelta));
                // Deltas enter only the Method A formula. For Methods B and C this still
                // recomputes, but the error comes out unchanged.
                EccentricityError = _calculations.GetEccentricityError(TestMethod, EccentricityWeightApplied, EccentricityVerification, AOZError,
                    EccentricityIndication, EccentricityDelta, EccentricityErrorReadability);
                EccentricityResult = _calculations.GetEccentricityResult(EccentricityError, EccentricityMpe);
            }
        }

        public double? EccentricityError
        {
            get => _eccentricityError;
            private set
            {
                _eccentricityError = value;
                RaisePropertyChanged(nameof(EccentricityError));
            }
        }

        public IndicationResult? EccentricityResult
        {
            get => _eccentricityResult;
            private set
            {
                // The comparison runs before the field is overwritten, so
                // EccentricityResultChanged fires only on a real change, including a change to or
                // from null. PropertyChanged is raised every time.
                var shouldTriggerEccentricityResultEvent = value != _eccentricityResult;

                _eccentricityResult = value;
                RaisePropertyChanged(nameof(EccentricityResult));

                if (shouldTriggerEccentricityResultEvent)
                {
                    OnEccentricityResultChanged(value);
                }
            }
        }
        public double? AOZIndication
        {
            get => _aOZindication;
            set
            {
                // Negative values are dropped without any notification, so the field and the
                // computed values keep their previous state. Null passes and clears the entry.
                if(value != null && value < MinAOZIndication)
                {
                    return;
                }

                _aOZindication = value;

                RaisePropertyChanged(nameof(AOZIndication));
                // AOZError must be set before EccentricityError, which reads it. Swapping the two
                // lines would grade against the previous AOZ error.
                AOZError = _calculations.GetAozError(TestMethod, AOZWeightApplied, AOZVerification, AOZErrorReadability, AOZIndication, AOZDelta);
                EccentricityError = _calculations.GetEccentricityError(TestMethod, EccentricityWeightApplied, EccentricityVerification, AOZError,
                    EccentricityIndication, EccentricityDelta, EccentricityErrorReadability);
                EccentricityResult = _calculations.GetEccentricityResult(EccentricityError, EccentricityMpe);
                OnIndicationChanged();
            }
        }

        public double? AOZDelta
        {
            get => _aOZdelta;
            set
            {
                _aOZdelta = value;
                RaisePropertyChanged(nameof(AOZDelta));
                AOZError = _calculations.GetAozError(TestMethod, AOZWeightApplied, AOZVerification, AOZErrorReadability, AOZIndication, AOZDelta);
                EccentricityError = _calculations.GetEccentricityError(TestMethod, EccentricityWeightApplied, EccentricityVerification, AOZError,
                    EccentricityIndication, EccentricityDelta, EccentricityErrorReadability);
                EccentricityResult = _calculations.GetEccentricityResult(EccentricityError, EccentricityMpe);
            }
        }

        public double? AOZError
        {
            get => _aOZError;
            private set
            {
                _aOZError = value;
                RaisePropertyChanged(nameof(AOZError));
            }
        }

        public double AOZInterval
        {
            get => _aOZInterval;
            private set
            {
                _aOZInterval = value;

                RaisePropertyChanged(nameof(AOZInterval));
            }
        }

        public double AOZDeltaInterval
        {
            get => _aOZDeltaInterval;
            private set
            {
                _aOZDeltaInterval = value;
                RaisePropertyChanged(nameof(AOZDeltaInterval));
            }
        }

        public double EccentricityInterval
        {
            get => _eccentricityInterval;
            private set
            {
                _eccentricityInterval = value;
                RaisePropertyChanged(nameof(EccentricityInterval));
            }
        }

        public double EccentricityDeltaInterval
        {
            get => _eccentricityDeltaInterval;
            private set
            {
                _eccentricityDeltaInterval = value;
                RaisePropertyChanged(nameof(EccentricityDeltaInterval));
            }
        }

        /// <summary>
        /// Deltas are entered only for Method A, the one formula that uses them.
        /// </summary>
        public bool DeltaVisible => TestMethod == FlvTestMethod.Method_A;

        /// <summary>
        /// These format strings are computed on read and raise no notification of their own. The
        /// update methods raise them after changing the values they depend on.
        /// </summary>
        public string AOZDeltaFormat => AOZDeltaInterval.GetFormatString();

        public string AOZIntervalFormat => AOZInterval.GetFormatString();

        /// <summary>
        /// Formats a tenth of EccentricityVerification; UpdateAOZ raises its change notification.
        /// </summary>
        public string AozVerificationDivByTenFormatString => ( EccentricityVerification / 10.0 ).GetFormatString();

        public string EccentricityDeltaFormat => EccentricityDeltaInterval.GetFormatString();

        public string EccentricityIntervalFormat => EccentricityInterval.GetFormatString();

        public string EccentricityErrorReadabilityFormatString => EccentricityErrorReadability.GetFormatString();

        /// <summary>
        /// Follows the same rule as the calculation's AOZ error readability. Method C with an AOZ
        /// readability finer than its verification uses that readability's format; otherwise the
        /// eccentricity error readability's format is used.
        /// </summary>
        public string ReadingItemErrorFormatString =>
            TestMethod == FlvTestMethod.Method_C && AOZReadability < AOZVerification
                ? AOZReadability.GetFormatString()
                : EccentricityErrorReadabilityFormatString;

        public void ResetIndications()
        {
            // The backing fields are cleared directly, so no setter recalculation runs and
            // IndicationChanged is not raised; the computed values are cleared afterwards.
            // Clearing EccentricityResult raises EccentricityResultChanged only if a result was
            // set.
            _aOZdelta = null;
            _aOZindication = null;
            _eccentricitydelta = null;
            _eccentricityindication = null;

            RaisePropertyChanged(nameof(AOZDelta));
            RaisePropertyChanged(nameof(AOZIndication));
            RaisePropertyChanged(nameof(EccentricityDelta));
            RaisePropertyChanged(nameof(EccentricityIndication));

            EccentricityError = null;
            AOZError = null;
            EccentricityResult = null;
        }

        public void UpdateAOZ(IAOZWeightSettingViewModel vm)
        {
            // Copies the AOZ settings from the weight-setting view model, then recomputes in
            // dependency order: error readability, AOZ error, eccentricity error and result, and
            // finally the intervals.
            AOZWeightApplied = vm.WeightApplied;
            AOZMpe = vm.Mpe;
            AOZVerification = vm.Verification;
            AOZReadability = vm.Readability;
            AOZErrorReadability = _calculations.GetAozErrorReadability(AOZVerification, (TestMethod, AOZReadability));

            AOZError = _calculations.GetAozError(TestMethod, AOZWeightApplied, AOZVerification, AOZErrorReadability, AOZIndication, AOZDelta);
            EccentricityError = _calculations.GetEccentricityError(TestMethod, EccentricityWeightApplied, EccentricityVerification, AOZError,
                EccentricityIndication, EccentricityDelta, EccentricityErrorReadability);
            EccentricityResult = _calculations.GetEccentricityResult(EccentricityError, EccentricityMpe);
            AOZDeltaInterval = _calculations.GetAoZDeltaInterval(AOZVerification);
            AOZInterval = _calculations.GetAozInterval(TestMethod, AOZVerification, AOZReadability);

            RaisePropertyChanged(nameof(AOZDeltaFormat));
            RaisePropertyChanged(nameof(AOZIntervalFormat));
            RaisePropertyChanged(nameof(AozVerificationDivByTenFormatString));
            RaisePropertyChanged(nameof(ReadingItemErrorFormatString));
        }

        public void UpdateEccentricity(IEccentricityWeightSettingViewModel vm)
        {
            // Mirrors UpdateAOZ for the eccentricity settings and reuses the AOZ error already
            // held. After both update methods have run, in either order, the eccentricity error
            // reflects both sets of settings.
            EccentricityWeightApplied = vm.WeightApplied;
            EccentricityMpe = vm.Mpe;
            EccentricityErrorReadability = vm.ErrorReadability;
            EccentricityVerification = vm.Verification;
            EccentricityReadability = vm.Readability;

            EccentricityError = _calculations.GetEccentricityError(TestMethod, EccentricityWeightApplied, EccentricityVerification, AOZError,
                EccentricityIndication, EccentricityDelta, EccentricityErrorReadability);
            EccentricityResult = _calculations.GetEccentricityResult(EccentricityError, EccentricityMpe);

            EccentricityInterval = _calculations.GetEccentricityInterval(TestMethod, EccentricityReadability, EccentricityVerification);
            EccentricityDeltaInterval = _calculations.GetEccentricityDeltaInterval(EccentricityVerification);

            RaisePropertyChanged(nameof(EccentricityDeltaFormat));
            RaisePropertyChanged(nameof(EccentricityIntervalFormat));
            RaisePropertyChanged(nameof(EccentricityErrorReadabilityFormatString));
            RaisePropertyChanged(nameof(ReadingItemErrorFormatString));
        }

        /// <summary>
        /// Only stores the method. Errors, intervals, format strings and DeltaVisible keep their
        /// old values until the next input change or update call.
        /// </summary>
        public void UpdateTestMethod(FlvTestMethod? method)
        {
            TestMethod = method;
        }

        /// <summary>
        /// Copied in by UpdateAOZ and UpdateEccentricity. The doubles stay at 0 until those run, so
        /// any error computed earlier uses a weight and verification of zero.
        /// </summary>
        private FlvTestMethod? TestMethod { get; set; }
        private double AOZWeightApplied { get; set; }
        private double AOZMpe { get; set; }
        private double AOZVerification { get; set; }
        private double AOZReadability { get; set; }
        private double AOZErrorReadability { get; set; }
        private double EccentricityWeightApplied { get; set; }
        private double EccentricityMpe { get; set; }
        private double EccentricityVerification { get; set; }
        private double EccentricityErrorReadability { get; set; }
        private double EccentricityReadability { get; set; }
        private IEccentricityNonTruckAOZReadingCalculation _calculations;
    }
}
