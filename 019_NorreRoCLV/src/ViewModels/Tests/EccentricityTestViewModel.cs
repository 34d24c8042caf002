/*
 * Drives one eccentricity test position on a certificate. It builds a weighing platform layout
 * from the certificate's eccentricity settings and three layout flags. Each nonzero platform
 * position becomes a row of up to three readings (near, mid, far), and the spread between the
 * highest and lowest reading is checked against a range tolerance. The constructor takes the
 * starting load from inspection data, specification test points or a stored test, and every flag
 * change rebuilds the platform and its rows. Save writes the results into the as-found or as-left
 * side of the certificate and sets the skip flags for later tests, and Restore reads them back and
 * expects a stored test for this position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using FluentValidation;

using NorreRo.CLV.Models;
using NorreRo.CLV.Common;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using System.Windows.Input;

using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;
using System.Windows.Controls;
using System.Windows;

namespace NorreRo.CLV.ViewModels.Tests
{
    public class EccentricityTestViewModel : CLVTestLoadBaseTestViewModel
    {
        /// <summary>
        /// Backing fields for the three layout flags. The constructor and Restore write these
        /// directly, so no change notifications or platform rebuilds happen until UpdatePlatform is
        /// called once at the end.
        /// </summary>
        bool _useIndividualLoadCells = false;
        bool _useMidSpans = false;
        bool _useSections = false;
        /// <summary>
        /// Set from AsFoundPerformed in the constructor; the setter raises no change notification.
        /// </summary>
        bool _notAllowTestLoadChange = false;

        /// <summary>
        /// Uses the same format string that Save uses for the tolerances and range it stores.
        /// </summary>
        public string VerificationFormatString { get { return Verification.GetFormatString(); } }

        public bool NotAllowTestLoadChange
        {
            get { return _notAllowTestLoadChange; }
            set { _notAllowTestLoadChange = value; }
        }

        /// <summary>
        /// True when any existing near, mid or far reading reports Fail. Rows skip null readings
        /// here, and a PositionItem creates a reading exactly when it enables that slot.
        /// </summary>
        public bool ReadingsFail
        {
            get
            {
                return Readings.Where(x => x.FarReading != null).Any(x => x.FarReading.Result == IndicationResult.Fail)
                    || Readings.Where(x => x.MidReading != null).Any(x => x.MidReading.Result == IndicationResult.Fail)
                    || Readings.Where(x => x.NearReading != null).Any(x => x.NearReading.Result == IndicationResult.Fail);
            }
        }

        /// <summary>
        /// Defaults come from the certificate-level eccentricity flags, then one source may
        /// override them. On an as-left pass, or when neither inspection data nor a specification
        /// is used, the stored test for this position supplies the load, flags and tolerance. The
        /// other two sources supply only the load.
        /// </summary>
        public EccentricityTestViewModel(EccentricityViewModel baseViewModel, int position)
            : base(baseViewModel, position)
        {
            Readings = new ObservableCollection<PositionItem>();
            NotAllowTestLoadChange = AsFoundPerformed;
            _useIndividualLoadCells = CurrentCertificate.Eccentricity.UseIndividualLoadCells;
            _useSections = CurrentCertificate.Eccentricity.UseSectionPositions;
            _useMidSpans = CurrentCertificate.Eccentricity.UseMidSpanPositions;
            // Starts at zero so the load stays zero when the specification has no test point
            // matching this position.
            TestLoad = 0;
            // Twice the single-range maximum capacity, the same upper bound the reading validator
            // applies.
            MaxCapacity = CurrentCertificate.Device.GetMaxCapacity(RangeOption.SingleRange) * 2;
            if (CurrentCertificate.CurrentOption != Options.AsLeft && baseViewModel.CurrentCertificate.InspectionData.UseInspectionData)
            {
                TestLoad = baseViewModel.CurrentCertificate.InspectionData.EccentricityVSCTestLoad;
            }
            else if (CurrentCertificate.CurrentOption != Options.AsLeft && baseViewModel.CurrentCertificate.Specification.ShouldUse)
            {
                var testPoint = baseViewModel.CurrentCertificate.Specification.EccentricityTestPoints.FirstOrDefault(x => x.TestPoint == position);
                if (testPoint != null)
                {
                    TestLoad = testPoint.TestLoad;
                }
            }
            else
            {
                var test = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Position == position);
                if (test != null)
                {
                    TestLoad = test.TestLoad;
                    _useIndividualLoadCells = test.UseIndividualLoadCells;
                    _useSections = test.UseSectionPositions;
                    _useMidSpans = test.UseMidSpanPositions;
                    Tolerance = test.Tolerance;
                }
            }
            // Must come after the flags and load are settled, because the rows built here copy the
            // current TestLoad and Tolerance into each new reading.
            UpdatePlatform();
        }

        public Platform WeighingPlatform { get; set; }
        public ObservableCollection<PositionItem> Readings { get; set; }

        /// <summary>
        /// Each flag setter raises change notifications for the flags, then rebuilds the platform,
        /// which discards every reading entered so far.
        /// </summary>
        public bool UseSections
        {
            get { return _useSections; }
            set
            {
                _useSections = value;

                RaisePropertyChanged(() => UseSections);
                RaisePropertyChanged(() => UseMidSpans);
                RaisePropertyChanged(() => UseIndividualLoadCells);
                RaisePropertyChanged(() => SectionsOrMidSpansEnabled);
                UpdatePlatform();
            }
        }

        public bool UseMidSpans
        {
            get { return _useMidSpans; }
            set
            {
                _useMidSpans = value;

                RaisePropertyChanged(() => UseSections);
                RaisePropertyChanged(() => UseMidSpans);
                RaisePropertyChanged(() => UseIndividualLoadCells);
                RaisePropertyChanged(() => SectionsOrMidSpansEnabled);

                UpdatePlatform();
            }
        }

        public bool UseIndividualLoadCells
        {
            get { return _useIndividualLoadCells; }
            set
            {
                _useIndividualLoadCells = value;

                RaisePropertyChanged(() => UseSections);
                RaisePropertyChanged(() => UseMidSpans);
                RaisePropertyChanged(() => UseIndividualLoadCells);

                UpdatePlatform();
            }
        }

        /// <summary>
        /// True when either mid spans or sections are switched on.
        /// </summary>
        public bool SectionsOrMidSpansEnabled
        {
            get
            {
                return UseMidSpans || UseSections;
            }
        }

        /// <summary>
        /// Only enabled readings are returned, so validation of this test covers exactly the slots
        /// the platform layout offers, in near, mid, far order per row.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                List<BaseValidatingViewModel> children = new List<BaseValidatingViewModel>();
                foreach (PositionItem position in Readings)
                {
                    if (position.NearEnabled)
                    {
                        children.Add(position.NearReading);
                    }
                    if (position.MidEnabled)
                    {
                        children.Add(position.MidReading);
                    }
                    if (position.FarEnabled)
                    {
                        children.Add(position.FarReading);
                    }
                }
                return children;
            }
        }

        /// <summary>
        /// Rows are recreated rather than updated, so earlier readings are lost. Positions numbered
        /// 0 get no row.
        /// </summary>
        void ResetReadings()
        {
            Readings.Clear();
            foreach (PositionItem item in WeighingPlatform.Axles.SelectMany(x => x.Positions).Where(x => x.PositionNumber != 0).Select(pos => new PositionItem(this, pos)))
            {
                Readings.Add(item);
            }
            ResetFocus();
        }

        /// <summary>
        /// A single platform uses only the first section count, while other platform types pass all
        /// three counts. The change notification comes before the rows are rebuilt.
        /// </summary>
        void UpdatePlatform()
        {
            if (CurrentCertificate.Eccentricity.PlatformType == PlatformType.SinglePlatform)
            {
                WeighingPlatform = new Platform(CurrentCertificate.Eccentricity.NumberOfSections1, UseIndividualLoadCells, UseSections, UseMidSpans, Translations);
            }
            else
            {
                WeighingPlatform = new Platform(CurrentCertificate.Eccentricity.NumberOfSections1, CurrentCertificate.Eccentricity.NumberOfSections2, CurrentCertificate.Eccentricity.NumberOfSections3, UseIndividualLoadCells, UseSections, UseMidSpans, Translations);
            }
            RaisePropertyChanged(() => WeighingPlatform);
            ResetReadings();
        }

        /// <summary>
        /// Pushes the current Tolerance and TestLoad into every enabled reading of every row;
        /// disabled slots hold no reading and are skipped.
        /// </summary>
        protected sealed override void UpdateReadings()
        {
            Readings.ForEach(x =>
                                 {
                                     if (x.NearEnabled)
                                     {
                                         x.NearReading.Tolerance = Tolerance;
                                         x.NearReading.TestLoad = TestLoad;
                                     }
                                     if (x.MidEnabled)
                                     {
                                         x.MidReading.Tolerance = Tolerance;
                                         x.MidReading.TestLoad = TestLoad;
                                     }
                                     if (x.FarEnabled)
                                     {
                                         x.FarReading.Tolerance = Tolerance;
                                         x.FarReading.TestLoad = TestLoad;
                                     }
                                 });
            ResetFocus();
        }

        /// <summary>
        /// The range verdict depends on the tolerance, so both range properties are re-announced
        /// after the base update.
        /// </summary>
        protected override void ToleranceUpdated()
        {
            base.ToleranceUpdated();
            RaisePropertyChanged(() => RangeOfResults);
            RaisePropertyChanged(() => RangeOfResultsResult);
        }

        /// <summary>
        /// Called by each ReadingItem when its value changes, so the range, its verdict and the
        /// format string refresh on every entry.
        /// </summary>
        public void ReadingChanged()
        {
            RaisePropertyChanged(() => RangeOfResults);
            RaisePropertyChanged(() => FormatString);
            RaisePropertyChanged(() => RangeOfResultsResult);
        }

        /// <summary>
        /// Walks up from the newly focused element through its parents to the first one carrying a
        /// TargetedReading value, and highlights that test point on the platform. If no ancestor
        /// carries one, or the value is zero or negative, test point 1 is selected. For example,
        /// focus inside a box marked with reading 3 selects point 3.
        /// </summary>
        public void LocalKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            int val = 1;
            for (DependencyObject depObj = e.NewFocus as DependencyObject; depObj != null; depObj = depObj.GetParent())
            {
                if (TargetedReading.HasReadingSet(depObj))
                {
                    val = TargetedReading.GetReading(depObj);
                    break;
                }
            }

            if (val <= 0)
                val = 1;

            WeighingPlatform.SelectedTestPoint = val;
        }

        /// <summary>
        /// The test entry for this position is created on first save. The layout flags, load,
        /// tolerances and image are refreshed on every save.
        /// </summary>
        public override void Save()
        {
            // The stored test entry is matched by position number; one is created and added the
            // first time this position is saved.
            var test = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Position == Position);
            if (test == null)
            {
                test = new EccentricityTest
                {
                    Position = Position,
                    UseIndividualLoadCells = UseIndividualLoadCells,
                    UseSectionPositions = UseSections,
                    UseMidSpanPositions = UseMidSpans
                };
                CurrentCertificate.Eccentricity.Tests.Add(test);
            }
            test.TestLoad = TestLoad;
            test.UseIndividualLoadCells = UseIndividualLoadCells;
            test.UseSectionPositions = UseSections;
            test.UseMidSpanPositions = UseMidSpans;
            // Tolerance and range tolerance are stored with the verification format so they
            // display consistently.
            test.Tolerance = new NumberDisplay { Format = Verification.GetFormatString(), ActualValue = Tolerance };
            test.RangeOfResultTolerance = new NumberDisplay { Format = Verification.GetFormatString(), ActualValue = RangeOfResultTolerance };
            test.PlatformImage = WeighingPlatform.ImageToStore;

            // The overall result is Fail when either the range check fails or any single reading
            // fails. Reading RangeOfResultsResult here also refreshes its info message.
            AnalysisResultReading reading = new AnalysisResultReading
                {
                    RangeOfResults = new NumberDisplay(RangeOfResults, Verification.GetFormatString()),
                    Tolerance = Tolerance,
                    Result = RangeOfResultsResult == IndicationResult.Fail || ReadingsFail ? IndicationResult.Fail : IndicationResult.Pass
                };

            // Results go to the as-found side when the current option is AsFound, or when no
            // option is chosen and the certificate was not as-left only. For example, option None
            // with AsLeftOnly performed writes to the as-left side.
            if (CurrentCertificate.CurrentOption == Options.AsFound || (CurrentCertificate.CurrentOption == Options.None && CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly))
            {
                test.Analysis.AsFound = reading;
            }
            else
            {
                test.Analysis.AsLeft = reading;
            }

            if (CurrentCertificate.CurrentOption == Options.AsFound || (CurrentCertificate.CurrentOption == Options.None && CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly))
            {
                // A failing result sets the skip flag for the tests, device configuration,
                // repeatability, strain load, strain error of indication and performance on this
                // side together; a passing result clears all of them again.
                CurrentCertificate.SkipAsFoundTests = RangeOfResultsResult == IndicationResult.Fail || ReadingsFail;
                CurrentCertificate.SkipAsFoundDeviceConfiguration = CurrentCertificate.SkipAsFoundRepeatability = CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundErrorOfIndicationStrain = CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundTests;
            }
            else
            {
                CurrentCertificate.SkipAsLeftTests = RangeOfResultsResult == IndicationResult.Fail || ReadingsFail;
                CurrentCertificate.SkipAsLeftDeviceConfiguration = CurrentCertificate.SkipAsLeftRepeatability = CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftErrorOfIndicationStrain = CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftTests;
            }
            // Rows are saved last so they write into the test entry found or created above.
            Readings.ForEach(x => x.Save(test));
        }

        /// <summary>
        /// Saves first, then forces the as-left skip flags on regardless of the result. The
        /// as-found flags are forced on only when the current option is AsFound.
        /// </summary>
        public override void FailScreen()
        {
            Save();
            CurrentCertificate.SkipAsLeftTests = true;
            CurrentCertificate.SkipAsLeftDeviceConfiguration = CurrentCertificate.SkipAsLeftRepeatability = CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftErrorOfIndicationStrain = CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftTests;
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.SkipAsFoundTests = true;
                CurrentCertificate.SkipAsFoundDeviceConfiguration = CurrentCertificate.SkipAsFoundRepeatability = CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundErrorOfIndicationStrain = CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundTests;
            }
        }

        /// <summary>
        /// The base restore runs first. The flags are then written to their backing fields so the
        /// platform is rebuilt only once, and each fresh row is filled from the stored test.
        /// </summary>
        public override void Restore()
        {
            base.Restore();

            var eccentricityTest = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Position == Position);
            TestLoad = eccentricityTest.TestLoad;
            _useIndividualLoadCells = eccentricityTest.UseIndividualLoadCells;
            _useSections = eccentricityTest.UseSectionPositions;
            _useMidSpans = eccentricityTest.UseMidSpanPositions;
            Tolerance = eccentricityTest.Tolerance;
            UpdatePlatform();
            foreach (PositionItem position in Readings)
            {
                position.Restore(eccentricityTest);
            }
        }

        /// <summary>
        /// Spread between the highest and lowest reading across all enabled slots. For example, mid
        /// readings 100.0 and 100.2 with a near reading 99.9 give 100.2 − 99.9 = 0.3. With no rows
        /// the result is 0.
        /// </summary>
        public double RangeOfResults
        {
            get
            {
                if (Readings.Count > 0)
                {
                    double min = Double.MaxValue;
                    double max = Double.MinValue;
                    if (Readings.Any(x => x.MidEnabled))
                    {
                        min = Readings.Where(x => x.MidReading != null).Min(x => x.MidReading.Reading);
                        max = Readings.Where(x => x.MidReading != null).Max(x => x.MidReading.Reading);
                    }
                    if (Readings.Any(x => x.NearEnabled))
                    {
                        min = Math.Min(min, Readings.Where(x => x.NearReading != null).Min(x => x.NearReading.Reading));
                        max = Math.Max(max, Readings.Where(x => x.NearReading != null).Max(x => x.NearReading.Reading));
                    }
                    if (Readings.Any(x => x.FarEnabled))
                    {
                        min = Math.Min(min, Readings.Where(x => x.FarReading != null).Min(x => x.FarReading.Reading));
                        max = Math.Max(max, Readings.Where(x => x.FarReading != null).Max(x => x.FarReading.Reading));
                    }
                    return max - min;
                }
                return 0;
            }
        }

        /// <summary>
        /// A negative comparison of the range tolerance with the range gives Fail, zero gives Na
        /// and positive gives Pass. Each read also adds or removes the explanation message, so
        /// bindings and Save keep it in step with the current verdict.
        /// </summary>
        public IndicationResult RangeOfResultsResult
        {
            get
            {
                int compare = RangeOfResultTolerance.AlmostCompare(RangeOfResults);
                if (compare < 0)
                {
                    AddInfo("RangeOfResultsFailedExplanation");
                    UpdateParentMessages();
                    return IndicationResult.Fail;
                }
                RemoveMessage("RangeOfResultsFailedExplanation");
                if (compare == 0)
                {
                    return IndicationResult.Na;
                }
                return IndicationResult.Pass;
            }
        }

        /// <summary>
        /// One row of the grid for a platform position. Section positions can carry near and far
        /// weights, and any position can carry a mid weight; a slot is enabled and gets a reading
        /// only when its weight exists.
        /// </summary>
        public class PositionItem
        {
            public PositionItem(EccentricityTestViewModel testViewModel, Position position)
            {
                TestViewModel = testViewModel;
                PositionNumber = position.PositionNumber;
                if (position is SectionPosition)
                {
                    IsSectionPostion = true;
                    SectionPosition pos = position as SectionPosition;
                    if (pos.NearWeight != null)
                    {
                        NearReading = new ReadingItem(testViewModel) { TestPoint = pos.NearWeight.TestPoint };
                        NearEnabled = true;
                        // The test point is assigned before the reading attaches to its parent
                        // view model.
                        NearReading.AttachToParent();
                    }
                    else
                    {
                        NearEnabled = false;
                    }
                    if (pos.FarWeight != null)
                    {
                        FarReading = new ReadingItem(testViewModel) { TestPoint = pos.FarWeight.TestPoint };
                        FarEnabled = true;
                        FarReading.AttachToParent();
                    }
                    else
                    {
                        FarEnabled = false;
                    }
                }
                else
                {
                    NearEnabled = false;
                    FarEnabled = false;
                }
                if (position.MidWeight != null)
                {
                    MidReading = new ReadingItem(testViewModel) { TestPoint = position.MidWeight.TestPoint };
                    MidEnabled = true;
                    MidReading.AttachToParent();
                }
                else
                {
                    MidEnabled = false;
                }
            }

            /// <summary>
            /// Used by Save to pick the as-found or as-left side, and by Restore to reach the base
            /// view model.
            /// </summary>
            EccentricityTestViewModel TestViewModel { get; set; }

            public int PositionNumber { get; set; }
            public bool IsSectionPostion { get; set; }
            public ReadingItem NearReading { get; set; }
            public ReadingItem MidReading { get; set; }
            public ReadingItem FarReading { get; set; }
            public bool NearEnabled { get; set; }
            public bool MidEnabled { get; set; }
            public bool FarEnabled { get; set; }

            /// <summary>
            /// Finds or adds the stored position by number. Only enabled slots produce a reading
            /// point, and a disabled slot stores null, which replaces any value saved earlier on
            /// that side.
            /// </summary>
            public void Save(EccentricityTest test)
            {
                var pos = test.Positions.FirstOrDefault(x => x.PositionNumber == PositionNumber);
                if (pos == null)
                {
                    pos = new EccentricityPosition { PositionNumber = PositionNumber };
                    test.Positions.Add(pos);
                }

                var near = NearEnabled ? new EccentricityReadingPoint
                                             {
                                                 Reading = NearReading.GetReadingPoint(NearReading.Reading),
                                                 Deviation = NearReading.GetReadingPoint(NearReading.Deviation),
                                                 Tolerance =
                                                     NearReading.GetReadingPoint(NearReading.Tolerance),
                                                 Result = NearReading.Result
                                             } : null;
                var mid = MidEnabled ? new EccentricityReadingPoint
                                           {
                                               Reading = MidReading.GetReadingPoint(MidReading.Reading),
                                               Deviation = MidReading.GetReadingPoint(MidReading.Deviation),
                                               Tolerance =
                                                   MidReading.GetReadingPoint(
                                                       MidReading.Tolerance),
                                               Result = MidReading.Result
                                           } : null;
                var far = FarEnabled ? new EccentricityReadingPoint
                                           {
                                               Reading = FarReading.GetReadingPoint(FarReading.Reading),
                                               Deviation = FarReading.GetReadingPoint(FarReading.Deviation),
                                               Tolerance =
                                                   FarReading.GetReadingPoint(
                                                       FarReading.Tolerance),
                                               Result = FarReading.Result
                                           } : null;

                // Same side rule as the test-level Save, so the row results and the test analysis
                // land on the same side.
                if (TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound || (TestViewModel.CurrentCertificate.CurrentOption == Options.None && TestViewModel.CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly))
                {
                    pos.NearAsFound = near;
                    pos.MidAsFound = mid;
                    pos.FarAsFound = far;
                }
                else
                {
                    pos.NearAsLeft = near;
                    pos.MidAsLeft = mid;
                    pos.FarAsLeft = far;
                }
            }

            /// <summary>
            /// Values are read from the side of the pass the screen runs (as found, or as left on the
            /// as-left screen). A position missing from the stored test leaves its row unchanged.
            /// </summary>
            public virtual void Restore(EccentricityTest eccentricityTest)
            {
                var eccentricityPosition = eccentricityTest.Positions.FirstOrDefault(x => x.PositionNumber == PositionNumber);
                if (eccentricityPosition == null)
                    return;
                // Picks the side from the base view model's stored option, whereas Save decides by
                // the certificate's current option.
                var asFound = TestViewModel.BaseViewModel.StoredOption != Options.AsLeft;
                var near = asFound ? eccentricityPosition.NearAsFound : eccentricityPosition.NearAsLeft;
                var mid = asFound ? eccentricityPosition.MidAsFound : eccentricityPosition.MidAsLeft;
                var far = asFound ? eccentricityPosition.FarAsFound : eccentricityPosition.FarAsLeft;
                // Only reading and tolerance are copied back. A stored point is applied only when
                // present, which relies on the rebuilt row having that slot enabled.
                if (near != null)
                {
                    NearReading.Reading = near.Reading;
                    NearReading.Tolerance = near.Tolerance;
                }
                if (far != null)
                {
                    FarReading.Reading = far.Reading;
                    FarReading.Tolerance = far.Tolerance;
                }
                if (mid != null)
                {
                    MidReading.Reading = mid.Reading;
                    MidReading.Tolerance = mid.Tolerance;
                }
            }
        }

        /// <summary>
        /// Reading cell of one row; it starts with the parent's current test load and tolerance.
        /// </summary>
        public class ReadingItem : CLVWeighingReadingViewModel<EccentricityTestViewModel>
        {
            public ReadingItem(EccentricityTestViewModel testViewModel) : base(testViewModel)
            {
                TestLoad = testViewModel.TestLoad;
                Tolerance = testViewModel.Tolerance;
            }

            /// <summary>
            /// After the base handling, tells the parent test so the range of results and its
            /// verdict are recalculated.
            /// </summary>
            protected override void ReadingUpdated()
            {
                base.ReadingUpdated();
                TestViewModel.ReadingChanged();
            }
        }

        public class ReadingItemValidator : BaseValidator<ReadingItem>
        {
            public ReadingItemValidator()
            {
                // Readings must lie from 0 to twice the single-range maximum capacity, checked
                // only while editing is enabled. For example, a maximum capacity of 60 allows 0 to
                // 120.
                RuleFor(x => x.Reading)
                    .Must((vm, f) => f >= 0 && f <= vm.TestViewModel.CurrentCertificate.Device.GetMaxCapacity(RangeOption.SingleRange) * 2)
                    .When(x => x.IsEditingEnabled)
                    .WithMessage("Indication0To2Max");
            }
        }
    }
}
