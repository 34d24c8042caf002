using System;
using System.Windows.Threading;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Base for one weighing reading of an ALROLIA test: the test load, the indication read for it,
    /// the tolerance at that load, the deviation between indication and load and its result. A
    /// deviation that lies exactly on the tolerance is left to the technician (the MPE popup), whose
    /// answer is kept as the manual result while the reading stays on that boundary.
    /// </summary>
    public abstract class AlroLiaWeighingReadingViewModel<TV> : BaseWeighingReadingViewModel<TV, IOVscCertificate>
        where TV : AlroLiaBaseTestViewModel
    {
        private double _tolerance;
        private double _testLoad;
        private int _testPoint;
        private IndicationResult? _manualResult;
        private double _verificationDividedByTen;
        private double _verificationDividedByTenDecrement;
        private double _testLoadIncrement;
        private double _testLoadDecrement;

        protected AlroLiaWeighingReadingViewModel(TV testViewModel) : base(testViewModel)
        {
            ReadingRange = CurrentCertificate.Device.GetRange(0d, 0d, false);
            // Through the setter: reading, tolerance and steps start consistent for a zero load.
            TestLoad = 0;
        }

        public string UnitOfMeasure
        {
            get { return TestViewModel.UnitOfMeasure; }
        }

        /// <summary>Whether a deviation on the tolerance asks the technician for the result.</summary>
        public virtual bool DisplayToleranceDeviationPopup
        {
            get { return true; }
        }

        public IndicationResult? ManualResult
        {
            get { return _manualResult; }
            set
            {
                _manualResult = value;
                RaisePropertyChanged(() => ManualResult);
                RaisePropertyChanged(() => Result);
            }
        }

        public double Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                RaisePropertyChanged(() => Tolerance);
                RaisePropertyChanged(() => Result);
            }
        }

        public int TestPoint
        {
            get { return _testPoint; }
            set
            {
                _testPoint = value;
                RaisePropertyChanged(() => TestPoint);
            }
        }

        /// <summary>
        /// A new load resets the indication to the load itself (no deviation until one is entered)
        /// and takes the tolerance of the new load.
        /// </summary>
        public virtual double TestLoad
        {
            get { return _testLoad; }
            set
            {
                _testLoad = value;
                RaisePropertyChanged(() => TestLoad);
                Reading = _testLoad;
                UpdateTolerance();
            }
        }

        public override double Reading
        {
            get { return base.Reading; }
            set
            {
                base.Reading = value;
                RaisePropertyChanged(() => Reading);
                ReadingUpdated();
            }
        }

        /// <summary>The last indication entered (the load whose range gives the steps of the next one).</summary>
        protected double LastIndicationLoad { get; set; }

        public double VerificationDividedByTen
        {
            get { return _verificationDividedByTen; }
            set
            {
                _verificationDividedByTen = value;
                RaisePropertyChanged(() => VerificationDividedByTen);
            }
        }

        public double VerificationDividedByTenDecrement
        {
            get { return _verificationDividedByTenDecrement; }
            set
            {
                _verificationDividedByTenDecrement = value;
                RaisePropertyChanged(() => VerificationDividedByTenDecrement);
            }
        }

        public double TestLoadIncrement
        {
            get { return _testLoadIncrement; }
            set
            {
                _testLoadIncrement = value;
                RaisePropertyChanged(() => TestLoadIncrement);
            }
        }

        public double TestLoadDecrement
        {
            get { return _testLoadDecrement; }
            set
            {
                _testLoadDecrement = value;
                RaisePropertyChanged(() => TestLoadDecrement);
            }
        }

        public bool IsAsFoundPerforming
        {
            get { return CurrentCertificate.CurrentOption == Options.AsFound; }
        }

        public bool IsAsLeftPerforming
        {
            get { return CurrentCertificate.CurrentOption == Options.AsLeft; }
        }

        public virtual double Deviation
        {
            get { return Reading - TestLoad; }
        }

        protected double AbsDeviation
        {
            get { return Math.Abs(Deviation); }
        }

        private bool IsOnTolerance
        {
            get { return Tolerance != 0 && AbsDeviation.AlmostEqual(Math.Abs(Tolerance)); }
        }

        /// <summary>
        /// Fail past the tolerance, Pass within it; on the tolerance the technician's answer when
        /// given, else not yet decided (NotSet).
        /// </summary>
        public virtual IndicationResult Result
        {
            get
            {
                if (ManualResult.HasValue && IsOnTolerance)
                    return ManualResult.Value;
                if (AbsDeviation.AlmostCompare(Math.Abs(Tolerance)) > 0)
                    return IndicationResult.Fail;
                if (IsOnTolerance)
                    return IndicationResult.NotSet;
                return IndicationResult.Pass;
            }
        }

        /// <summary>The tolerance of the load, unless the customer's specification gives it.</summary>
        public virtual void UpdateTolerance()
        {
            if (!TestViewModel.IsCustomerSpecification)
                Tolerance = CurrentCertificate.GetTolerance(TestLoad);
        }

        /// <summary>
        /// Verification interval of the current range; the steps are a tenth of it, the upward step
        /// a tenth of the range just above the last load (moved by the range offset).
        /// </summary>
        protected virtual void ResetVerification()
        {
            Verification = CurrentCertificate.Device.GetVerification(CurrentRange);
            var range = CurrentCertificate.Device.GetRange(LastLoad + Verification * 0.1, 0d, false);
            if (RangeOffset == -1) range = range.Previous ?? range;
            if (RangeOffset == 1) range = range.Next ?? range;
            VerificationDividedByTen = CurrentCertificate.Device.GetVerification(range) * 0.1;
            VerificationDividedByTenDecrement = Verification * 0.1;
            Increment = VerificationDividedByTen;
            Decrement = VerificationDividedByTenDecrement;
        }

        /// <summary>
        /// The test-load steps: a tenth of the verification interval of the range the last
        /// indication plus one step lies on (moved by the range offset), downwards a tenth of the
        /// current range's.
        /// </summary>
        protected virtual void ResetVerificationTestLoad()
        {
            var verification = CurrentCertificate.Device.GetVerification(CurrentRange);
            var range = CurrentCertificate.Device.GetRange(LastIndicationLoad + verification * 0.1, 0d, false);
            if (RangeOffset == -1) range = range.Previous ?? range;
            if (RangeOffset == 1) range = range.Next ?? range;
            TestLoadIncrement = CurrentCertificate.Device.GetVerification(range) * 0.1;
            TestLoadDecrement = verification * 0.1;
        }

        public override void ResetReadability()
        {
            base.ResetReadability();
            ResetVerification();
        }

        /// <summary>A new indication: steps, deviation and result follow it; on the tolerance the technician decides.</summary>
        protected virtual void ReadingUpdated()
        {
            LastIndicationLoad = Reading;
            ResetVerificationTestLoad();
            RefreshDeviation();
            CheckToleranceDeviation();
        }

        protected virtual void RefreshDeviation()
        {
            RaisePropertyChanged(() => Deviation);
            RaisePropertyChanged(() => Result);
        }

        /// <summary>
        /// Asks the technician for the result when the deviation lies on the tolerance (not while
        /// the test is being built from stored values).
        /// </summary>
        protected virtual void CheckToleranceDeviation()
        {
            if (ManualResult == null && Deviation != 0 && DisplayToleranceDeviationPopup && IsOnTolerance && TestViewModel.IsInitialized)
                ShowToleranceDeviationPopup();
        }

        private void ShowToleranceDeviationPopup()
        {
            // Queued so that the popup opens after the change that triggered it has finished.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, () =>
            {
                var popup = new MPEErrorPopupViewModel();
                TestViewModel.BaseViewModel.ShowPopup(popup);
                ManualResult = popup.Result;
                TestViewModel.MPEStatementDisplayed = true;
            });
        }

        /// <summary>A value as stored, in the reading's display format.</summary>
        internal virtual NumberDisplay GetReadingPoint(double value)
        {
            return new NumberDisplay { Format = FormatString, ActualValue = value };
        }
    }
}
