/*
 * Turns an eccentricity test into a verification check. When the test load changes, the view model
 * works out a maximum permissible error (Mpe) from the device's verification interval, accuracy
 * class and the EN45501 tolerance multiplier. Each reading row measures its deviation from the
 * central value and grades it against Mpe for initial verification and against twice Mpe for
 * in-service. StoreTestValues copies these values and grades into the certificate's as-found or
 * as-left slots. Two validators keep the test load within the allowed range and, for the
 * changeover method, keep each row's additive weight inside its limits.
 */
using System;
using System.Linq;
using FluentValidation;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class VerificationEccentricityTestViewModel : EccentricityTestViewModel
    {
        private IVerificationTolerancesProcess _tolerances;
        public IVerificationTolerancesProcess Tolerances
        {
            // Resolved from the proxy on first read, then cached for later calls.
            get { return _tolerances ?? (_tolerances = Proxy.Current.Get<IVerificationTolerancesProcess>()); }
        }

        public VerificationEccentricityTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position, TestLoad testLoad) : base(baseViewModel, position, testLoad)
        {
        }

        /// <summary>
        /// Runs the base update first, then derives the verification values from the readability
        /// and load it leaves behind.
        /// </summary>
        protected override void TestLoadUpdated(double value)
        {
            base.TestLoadUpdated(value);

            // A verification division is one tenth of the display readability, so a readability of
            // 0.1 gives 0.01 and a finer format string.
            VerificationReadability = Readability * .1;
            VerificationFormatString = VerificationReadability.GetFormatString();
            UseChangeoverMethod = CurrentCertificate.SelectedDisplayMode == DisplayMode.Changeover;
            // A zero verification interval sets the multiplier to 0 instead of dividing by zero.
            // For example, TestLoad 500 with interval 0.1 gives multiplier 5000, and Mpe is the
            // tolerance multiplier for that figure times 0.1.
            var verification = CurrentCertificate.Device.GetVerification(TestLoad);
            var loadMultiplier = verification == 0 ? 0 : TestLoad / CurrentCertificate.Device.GetVerification(TestLoad);
            Mpe = Tolerances.GetMultiplier(loadMultiplier, CurrentCertificate.Device.Class, Specification.EN45501) * verification;
        }

		#region Properties

        private double _mpe;
        public double Mpe
        {
            get { return _mpe; }
            set
            {
                _mpe = value;
                RaisePropertyChanged(() => Mpe);
            }
        }

        private double _verificationReadability;
        public double VerificationReadability
        {
            get { return _verificationReadability; }
            set
            {
                _verificationReadability = value;
                RaisePropertyChanged(() => VerificationReadability);
            }
        }

        private string _verificationFormatString;
        public string VerificationFormatString
        {
            get { return _verificationFormatString; }
            set
            {
                _verificationFormatString = value;
                RaisePropertyChanged(() => VerificationFormatString);
            }
        }

        private bool _useChangeoverMethod;
        public bool UseChangeoverMethod
        {
            get { return _useChangeoverMethod; }
            set
            {
                _useChangeoverMethod = value;
                RaisePropertyChanged(() => UseChangeoverMethod);
            }
        }

        private bool _isTareEnabled;
        public bool IsTareEnabled
        {
            get { return _isTareEnabled; }
            set
            {
                _isTareEnabled = value;
                RaisePropertyChanged(() => IsTareEnabled);
            }
        }

        /// <summary>
        /// Initial verification tolerance is Mpe itself. The in-service tolerance below is twice
        /// that, so Mpe 0.05 allows 0.1 in service.
        /// </summary>
        public double InitialVerification { get { return Mpe; } }

        public double InService { get { return Mpe * 2; } }

        /// <summary>
        /// Grades the worst row against the initial-verification tolerance: a negative comparison
        /// gives Fail, almost-equal gives Warn, and anything else gives Pass.
        /// </summary>
        public IndicationResult VerificationResult
        {
            get
            {
                var result = InitialVerification.AlmostCompare(MaximumDeviationFromLoad);
                if (result < 0) return IndicationResult.Fail;
                if (result == 0) return IndicationResult.Warn;
                return IndicationResult.Pass;
            }
        }

        public IndicationResult InServiceResult
        {
            get
            {
                var result = InService.AlmostCompare(MaximumDeviationFromLoad);
                if (result < 0) return IndicationResult.Fail;
                if (result == 0) return IndicationResult.Warn;
                return IndicationResult.Pass;
            }
        }

        /// <summary>
        /// Largest absolute deviation from load over the rows. It is 0 when there are no rows, and
        /// only VerificationReadingItem rows are counted.
        /// </summary>
        public double MaximumDeviationFromLoad
        {
            get
            {
                if (Readings == null || Readings.Count == 0) return 0;
                return Readings.OfType<VerificationReadingItem>()
                    .Max(x => Math.Abs(x.DeviationFromLoad));
            }
        }

        /// <summary>
        /// Also tells the view about MaximumDeviationFromLoad, which the test-level grades depend
        /// on.
        /// </summary>
        protected override void RefreshMaximumDeviation()
        {
            base.RefreshMaximumDeviation();
            RaisePropertyChanged(() => MaximumDeviationFromLoad);
        }

		#endregion

        /// <summary>
        /// After the base values are stored, a verification test also gets both tolerances and, for
        /// the current pass, the two grades and the worst deviation. Every value is given the
        /// verification format string right after it is assigned.
        /// </summary>
        public override void StoreTestValues(EccentricityTest test)
        {
            base.StoreTestValues(test);
            if (test is VerificationEccentricityTest)
            {
                var eccentricityTest = (VerificationEccentricityTest)test;

                eccentricityTest.InitialVerification = InitialVerification;
                eccentricityTest.InitialVerification.Format = VerificationFormatString;
                eccentricityTest.InService = InService;
                eccentricityTest.InService.Format = VerificationFormatString;

                // Any stored option other than AsFound writes into the as-left fields.
                if (BaseViewModel.StoredOption == Options.AsFound)
                {
                    eccentricityTest.AsFoundInServiceResult = InServiceResult;
                    eccentricityTest.AsFoundInitialVerificationResult = VerificationResult;
                    eccentricityTest.AsFoundMaxDeviationFromLoad = MaximumDeviationFromLoad;
                    eccentricityTest.AsFoundMaxDeviationFromLoad.Format = VerificationFormatString;
                }
                else
                {
                    eccentricityTest.AsLeftInServiceResult = InServiceResult;
                    eccentricityTest.AsLeftInitialVerificationResult = VerificationResult;
                    eccentricityTest.AsLeftMaxDeviationFromLoad = MaximumDeviationFromLoad;
                    eccentricityTest.AsLeftMaxDeviationFromLoad.Format = VerificationFormatString;
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows: 3 positions for a long platform, 4 for a triangular one, otherwise 5,
        /// with the long check taking precedence. Positions are numbered from 1. Each row starts at
        /// 0 when tare is used, or at the central value otherwise.
        /// </summary>
        public override void ResetReadings()
        {
            Readings.Clear();
            VerificationReadingItem firstReading = null;
            for (int position = 0; position < (IsPlatformLong ? 3 : (IsPlatformTriangular ? 4 : 5)); position++)
            {
                var item = new VerificationReadingItem(this, firstReading)
                {
                    TestPoint = position + 1,
                    Reading = UseTare ? 0 : Cmv
                };
                Readings.Add(item);
                item.AttachToParent();
                // The first row is built with no reference; every later row receives the first
                // row.
                if (position == 0) firstReading = item;
            }
        }

        /// <summary>
        /// A reading row that adds the changeover method: an additive weight brings the reading up
        /// to the exact value of the load, and that value is compared with the central value.
        /// </summary>
        public class VerificationReadingItem : ReadingItem
        {
            private readonly VerificationEccentricityTestViewModel _model;
            private double _additive;
            private double _additiveMin;
            private double _additiveMax;

            public VerificationReadingItem(VerificationEccentricityTestViewModel model, ReadingItem firstReading) : base(model, firstReading)
            {
                _model = model;
                // The additive starts at half a division and is limited to 0.1 to 0.9 divisions. A
                // readability of 0.1 gives 0.05, with a range of 0.01 to 0.09.
                Additive = _model.Readability * .5;
                AdditiveMin = _model.Readability * .1;
                AdditiveMax = _model.Readability * .9;
            }

            /// <summary>
            /// With changeover, the corrected load value is used; otherwise the raw reading is
            /// used. The central value is subtracted in both cases. For example, ValueOfLoad 100.03
            /// with Cmv 100 gives 0.03.
            /// </summary>
            public double DeviationFromLoad
            {
                get
                {
                    return (_model.UseChangeoverMethod ? ValueOfLoad : Reading) - _model.Cmv;
                }
            }

            public double AbsDeviationFromLoad { get { return Math.Abs(DeviationFromLoad); } }

            public double Additive
            {
                get { return _additive; }
                // The setter raises no notice of its own; RefreshDeviation announces Additive
                // together with every value derived from it.
                set
                {
                    _additive = value;
                    RefreshDeviation();
                }
            }

            public double AdditiveMin
            {
                get { return _additiveMin; }
                set
                {
                    _additiveMin = value;
                    RaisePropertyChanged(() => AdditiveMin);
                }
            }

            public double AdditiveMax
            {
                get { return _additiveMax; }
                set
                {
                    _additiveMax = value;
                    RaisePropertyChanged(() => AdditiveMax);
                }
            }

            /// <summary>
            /// Reading plus half the item's readability minus the additive. With Reading 100.0,
            /// readability 0.1 and additive 0.02, this gives 100.03.
            /// </summary>
            public double ValueOfLoad { get { return Reading + (Readability / 2) - Additive; } }

            public double InitialVerification { get { return _model.InitialVerification; } }
            
            public double InService { get { return _model.InService; } }

            /// <summary>
            /// Same grading as the test level, but for this row's own absolute deviation against
            /// the shared tolerances.
            /// </summary>
            public IndicationResult VerificationResult
            {
                get
                {
                    var result = InitialVerification.AlmostCompare(AbsDeviationFromLoad);
                    if (result < 0) return IndicationResult.Fail;
                    if (result == 0) return IndicationResult.Warn;
                    return IndicationResult.Pass;
                }
            }

            public IndicationResult InServiceResult
            {
                get
                {
                    var result = InService.AlmostCompare(AbsDeviationFromLoad);
                    if (result < 0) return IndicationResult.Fail;
                    if (result == 0) return IndicationResult.Warn;
                    return IndicationResult.Pass;
                }
            }

            public bool UseChangeoverMethod { get { return _model.UseChangeoverMethod; } }

            public double VerificationReadability { get { return _model.VerificationReadability; } }

            public override string VerificationFormatString { get { return _model.VerificationFormatString; } }

            /// <summary>
            /// Adds change notices for the changeover values and both grades, so they refresh
            /// whenever the base deviation does.
            /// </summary>
            public override void RefreshDeviation()
            {
                base.RefreshDeviation();
                RaisePropertyChanged(() => Additive);
                RaisePropertyChanged(() => ValueOfLoad);
                RaisePropertyChanged(() => DeviationFromLoad);
                RaisePropertyChanged(() => VerificationResult);
                RaisePropertyChanged(() => InServiceResult);
            }

            protected override void RestoreReadingPoint(EccentricityReadingPoint point)
            {
                base.RestoreReadingPoint(point);
                // The additive weight of the changeover method is read back with its reading (the test load set
                // before it reset the additive to half a division).
                if (point is VerificationEccentricityReadingPoint verification && verification.Additive != null)
                    Additive = verification.Additive;
            }

            protected override EccentricityReadingPoint GetReadingPoint()
            {
                var point =  new VerificationEccentricityReadingPoint
                {
                    Value = Reading,
                    Deviation = Deviation,
                    Additive = Additive,
                    DeviationFromLoad = DeviationFromLoad,
                    ValueOfLoad = ValueOfLoad,
                    InitialVerificationResult = VerificationResult,
                    InServiceResult = InServiceResult
                };

                // Reading and deviation use the display format. Deviation can be null, so its
                // format is set only when it is present. The changeover values take the finer
                // verification format.
                point.Value.Format = FormatString;
                if (point.Deviation != null)
                {
                    point.Deviation.Format = FormatString;
                }
                point.DeviationFromLoad.Format = VerificationFormatString;
                point.Additive.Format = VerificationFormatString;
                point.ValueOfLoad.Format = VerificationFormatString;

                return point;
            }
        }
    }
    /// <summary>
    /// Checks the test-level rules for a verification eccentricity test: every field verified, the
    /// test load in range, and a central value that can be made.
    /// </summary>
    public class VerificationEccentricityTestViewModelValidator : MiraCalBaseTestValidator<VerificationEccentricityTestViewModel, IDkdCertificate>
    {
        public VerificationEccentricityTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            
            // Applies only to Euramet certificates that keep the range check. Each of Minimum and
            // Maximum is enforced only when it is set, and both ends allow near-equality.
            RuleFor(x => x.TestLoad).Must((x, l) =>
            {
                if (x.IsEuramet && !x.CurrentCertificate.RemoveEurametRangeCheck)
                {
                    if (x.Minimum.HasValue && !l.GreaterThanOrAlmostEqual(x.Minimum.Value)) return false;
                    if (x.Maximum.HasValue && !l.LessThanOrAlmostEqual(x.Maximum.Value)) return false;
                    return true;
                }
                return true;
            }).WithMessage("TestLoadOutsideRange");
            
            // The counterpart rule for Euramet certificates with the range check removed: the load
            // must lie between 100 readability divisions and the maximum capacity. A readability
            // of 0.1 gives a lower limit of 10. A Euramet load faces exactly one of these two
            // bound rules, and a non-Euramet load faces neither.
            RuleFor(x => x.TestLoad).Must((x, l) =>
            {
                return !x.IsEuramet || !x.CurrentCertificate.RemoveEurametRangeCheck || 
                    (l.GreaterThanOrAlmostEqual(x.CurrentCertificate.Device.GetReadability() * 100) && l.LessThanOrAlmostEqual(x.CurrentCertificate.Device.GetMaxCapacity()));
            }).WithMessage("TestLoadOutside100dRange");

            RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid).WithMessage("TestLoadCannotBeMade");
        }
    }

    public class VerificationEccentricityReadingItemValidator : MiraCalBaseReadingValidator<VerificationEccentricityTestViewModel.VerificationReadingItem, EccentricityTestViewModel, IDkdCertificate>
    {
        public VerificationEccentricityReadingItemValidator()
        {
            // The additive must lie within its inclusive limits, and this is checked only while
            // the changeover method is in use.
            RuleFor(x => x.Additive).Must((x, load) => load >= x.AdditiveMin && load <= x.AdditiveMax).When(x => x.UseChangeoverMethod).WithMessage("AdditiveOutsideRange");
        }
    }
}
