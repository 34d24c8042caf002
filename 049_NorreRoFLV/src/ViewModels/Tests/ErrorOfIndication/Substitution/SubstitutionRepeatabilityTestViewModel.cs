/*
 * Runs the repeatability check of one substitution point. Whenever readings are reinitialised with
 * a method set, three readings are created, and their range is graded against 0.3 of the point's
 * verification interval. Reading the result property regrades the test. A move into or out of Fail
 * asks the point's test to update its result, and a new Fail also opens a Yes/No dialog whose Yes
 * resets the readings. Two flags stop reentry while the dialog is open or a reset runs. Event
 * subscriptions keep this view model and the point in step, and Dispose detaches them.
 */
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication.Substitution
{
    public class SubstitutionRepeatabilityTestViewModel : RepeatabilityTestViewModel
    {
        /// <summary>
        /// Fraction of the point's verification interval allowed for the absolute range of the
        /// readings.
        /// </summary>
        private const double MaxIndicationErrorMultiplier = 0.3;
        /// <summary>
        /// Fixed reading count, also stored as NumOfPoints and used to build the readings.
        /// </summary>
        private const int PerformedRepeatabilityMeasurements = 3;

        private readonly IDialogService _dialogService;

        /// <summary>
        /// Set while the failure dialog is open, so regrading reached during it opens no second
        /// dialog and does not update the point's result.
        /// </summary>
        private bool _isShowingTestFailure;
        /// <summary>
        /// Set while readings are reset, so the regrading this causes neither shows the dialog nor
        /// updates the point's result.
        /// </summary>
        private bool _resetting;
        /// <summary>
        /// Last grade seen by the result getter, used to detect changes; starts null.
        /// </summary>
        private IndicationResult? _oldResult;


        public SubstitutionRepeatabilityTestViewModel(BaseTestRunViewModel<IFLVCertificate> baseViewModel, SubstitutionPointViewModel substitutionPoint, int position)
            : base(baseViewModel, position)
        {
            SubstitutionPoint = substitutionPoint ?? throw new ArgumentNullException(nameof(substitutionPoint));
            _dialogService = ServiceLocator.Current.GetInstance<IDialogService>();

            AddIsValidListener(SubstitutionPoint);

            InitSubstitutionRepeatabilityTest();
        }

        public SubstitutionPointViewModel SubstitutionPoint { get; }

        public double? IndicationError
        {
            get
            {
                // for repeatabilty purposes SubstitutionPoint returns Range
                return Range;
            }
        }

        public double? AbsIndicationError => 
            IndicationError.HasValue ? (double?)Math.Abs(IndicationError.Value) : default;

        public string IndicationErrorFormat
        {
            get
            {
                // The range is formatted with the precision of a tenth of the verification
                // interval, for example 0.05 for an interval of 0.5.
                return (SubstitutionPoint.Verification / 10).GetFormatString();
            }
        }

        /// <summary>
        /// Example: a verification interval of 0.5 gives a limit of 0.15; a range of exactly 0.15
        /// grades a warning and 0.16 grades Fail.
        /// </summary>
        public double MaxIndicationError => SubstitutionPoint.Verification * MaxIndicationErrorMultiplier;

        /// <summary>
        /// The getter has side effects: it stores the grade, may show the failure dialog and may
        /// update the point's test result, so every read regrades.
        /// </summary>
        public IndicationResult? RepeatabilityTestResult
        {
            get
            {
                var result = CalculateResult();

                // The previous grade is kept before it is overwritten, so a move out of Fail is
                // detected too.
                var oldValue = _oldResult;
                if (result != _oldResult)
                {
                    _oldResult = result;
                    if (result == IndicationResult.Fail && CanShowTestFailure)
                    {
                        ShowTestFailure();
                    }

                    // Only changes that involve Fail update the point's result: Pass to Warn does
                    // not, while Warn to Fail or Fail to Pass does.
                    if (oldValue == IndicationResult.Fail || result == IndicationResult.Fail)
                    {
                        // Checked again because this getter can be reached while the dialog is
                        // open or a reset runs, and then the point is not updated from here.
                        if (CanShowTestFailure)
                        {
                            SubstitutionPoint.TestViewModel.UpdateResult();
                        }
                }
            }

                return result;
            }
        }

        /// <summary>
        /// Returns null until a range exists. AlmostEqual is tested before the comparison, so a
        /// value at the limit is graded a warning and never Pass or Fail because of rounding.
        /// </summary>
        private IndicationResult? CalculateResult()
        {
            if (!AbsIndicationError.HasValue)
            {
                return null;
            }

            if (AbsIndicationError.AlmostEqual(MaxIndicationError))
            {
                return IndicationResult.Warn;
            }

            return AbsIndicationError > MaxIndicationError ? IndicationResult.Fail : IndicationResult.Pass;
        }

        private bool CanShowTestFailure => !_isShowingTestFailure && !_resetting;

        public bool IsVisible => SubstitutionPoint.NeedsRepeatabilityTest;

        private void ShowTestFailure()
        {
            _isShowingTestFailure = true;

            // A Yes answer resets all readings; the flag is cleared afterwards in either case.
            if (_dialogService.Show(Translations["RepeatabilityTestFailureMessage"],
                    Translations["RepeatabilityTestFailureCaption"], MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                Reset();
            }

            _isShowingTestFailure = false;
        }

        public RepeatabilityTest GetRepeatabilityTest()
        {
            // Result is read through the getter, so building this model can also show the dialog
            // or update the point.
            var repeatabilityTest = new RepeatabilityTest
            {
                Method = Method?.Value,
                NumOfPoints = NumOfPoints,
                Range = IndicationError,
                RangeResult = RangeResult,
                Result = RepeatabilityTestResult,
            };

            // A missing range gets no format.
            if (repeatabilityTest.Range != null)
            {
                repeatabilityTest.Range.Format = IndicationErrorFormat;
            }

            // Readings without an indication are left out, so NumberOfPerformedTests counts only
            // entered readings, for example 2 of 3.
            var readings = Readings
                .Where(item => item.HasIndication)
                .Select(item => new RepeatabilityReading
                {
                    Indication = new NumberDisplay(item.Indication, item.IntervalFormat),
                    Delta = item.Delta,
                    Error = new NumberDisplay(item.WeighError, item.VerificationDivByTenFormatString),
                    Result = item.Result,
                }).ToList();

            repeatabilityTest.TestPoints = readings;
            repeatabilityTest.NumberOfPerformedTests = readings.Count;

            return repeatabilityTest;
        }

        public void Reset()
        {
            _resetting = true;
            // Only substitution readings are reset, all of them while the flag blocks the dialog.
            Readings.OfType<SubstitutionRepeatabilityReadingItem>().ForEach(r => r.Reset());
            _resetting = false;
        }

        public override void Save()
        {
            // no need to save FLV specific properties
        }

        // private methods
        private void InitSubstitutionRepeatabilityTest()
        {
            // Method and weight are copied from the point at construction; later weight changes
            // arrive through the event subscribed below.
            Method = SubstitutionPoint.TestViewModel.Method;
            NumOfPoints = PerformedRepeatabilityMeasurements;
            WeightApplied = SubstitutionPoint.WeightApplied;
            SubstitutionPoint.WeightAppliedChanged += OnSubstitutionPointWeightAppliedChanged;
        }

        private void OnSubstitutionPointWeightAppliedChanged(object sender, EventArgs e)
        {
            WeightApplied = SubstitutionPoint.WeightApplied;

            // Raised with the new weight so bindings re-read the limit and format, both computed
            // from the point's verification interval.
            RaisePropertyChanged(() => MaxIndicationError);
            RaisePropertyChanged(() => IndicationErrorFormat);
        }

        /// <summary>
        /// Is used to update SubstitutionPoint result when repeatability test changes
        /// </summary>
        private void OnRepeatabilityIndicationChanged(object sender, EventArgs e)
        {
            SubstitutionPoint.Refresh();
        }

        protected override void ReinitializeReadings()
        {
            // Handlers of the old readings are removed before clearing so discarded readings stop
            // refreshing the point; with no method the list stays empty.
            UnsubscribeReadings();
            Readings.Clear();

            if (Method == null)
            {
                return;
            }

            for (var index = 1; index <= PerformedRepeatabilityMeasurements; index++)
            {
                var reading = new SubstitutionRepeatabilityReadingItem(this, index);
                // Every indication change refreshes the substitution point.
                reading.IndicationChanged += OnRepeatabilityIndicationChanged;
                Readings.Add(reading);
            }
        }

        internal void Refresh()
        {
            // Raising RepeatabilityTestResult makes bindings read the getter, which regrades and
            // may open the dialog.
            RaisePropertyChanged(() => IndicationError);
            RaisePropertyChanged(() => RepeatabilityTestResult);

            Readings.ForEach(item =>
             {
                 item.Refresh();
             });

            RefreshMessages();
        }

        public override void UpdateParentErrors() => RaisePropertyChanged(() => Messages);

        public override void UpdateParentMessages() => RaisePropertyChanged(() => Messages);

        public override IEnumerable<Message> GetChildMessages() => Readings.SelectMany((item) => item.Messages);

        protected override void SetCurrentTest()
        { } // not needed for FLV test

        protected override void AddTestMessages()
        { } // not needed for FLV test

        protected override bool RaiseWeightAppliedChangeVerification() => true; // not needed for FLV test

        protected override void Dispose(bool isDisposing)
        {
            // Unsubscribing from the point's event stops the point from calling into this disposed
            // view model.
            base.Dispose(isDisposing);

            RemoveIsValidListener(SubstitutionPoint);
            SubstitutionPoint.WeightAppliedChanged -= OnSubstitutionPointWeightAppliedChanged;

            UnsubscribeReadings();
            Readings.Clear();
        }

        private void UnsubscribeReadings()
        {
            // Only substitution readings had the handler attached, so other reading types are
            // skipped.
            foreach (var item in Readings.OfType<SubstitutionRepeatabilityReadingItem>())
            {
                item.IndicationChanged -= OnRepeatabilityIndicationChanged;
            }
        }
    }
}
