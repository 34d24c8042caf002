/*
 * Edits one numbered eccentricity test on a certificate: a test load and tolerance, plus one
 * reading slot for every weight point laid out on a weighing platform. The layout comes from the
 * certificate's eccentricity settings and three flags (sections, mid-spans, individual load
 * cells). Changing any flag rebuilds the platform and all reading slots. The test load flows down
 * into every enabled reading. Each reading edit flows back up to recompute the spread of readings
 * and its pass/warn/fail result. Save and Restore move all of this to and from the certificate's
 * stored test with the same position number, in the as-found or as-left slot.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Eccentricity;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models.Platform;

namespace NorreRo.Vsc.ViewModels.Tests
{
    /// <summary>
    /// View model for the test at one Position; the load, the layout flags and the readings are
    /// kept in step through the property setters and UpdatePlatform.
    /// </summary>
    public class EccentricityTestViewModel : VsTestLoadBaseTestViewModel
    {
        /// <summary>
        /// Backing field for TestLoad; the setter, not this field, pushes the value into readings.
        /// </summary>
        private double _testLoad;
        /// <summary>
        /// The three layout flags are written straight to their fields in the constructor and
        /// Restore, so the platform is rebuilt once by UpdatePlatform rather than once per flag
        /// setter.
        /// </summary>
        private bool _useSections;
        private bool _useMidSpans;
        private bool _useIndividualLoadCells;

        #region Properties
        /// <summary>
        /// Replaced by each UpdatePlatform call; the focus handler writes its SelectedTestPoint and
        /// Save stores its ImageToStore.
        /// </summary>
        public Platform WeighingPlatform { get; set; }
        #endregion

        #region Overrides
        public EccentricityTestViewModel(EccentricityViewModel baseViewModel, int position) : base(baseViewModel, position)
        {
            // Must exist before TestLoad is first set, because the setter calls UpdateReadings,
            // which enumerates Readings.
            Readings = new ObservableCollection<PositionItem>();

            // Defaults come from the certificate's eccentricity settings; a previously saved test
            // for this position may override them below.
            _useIndividualLoadCells = CurrentCertificate.Eccentricity.UseIndividualLoadCells;
            _useSections = CurrentCertificate.Eccentricity.UseSectionPositions;
            _useMidSpans = CurrentCertificate.Eccentricity.UseMidSpanPositions;

            TestLoad = 0;

            // A specification supplies the load only when the certificate is not starting fresh
            // and the specification is in use; in every other case, including StartFresh, values
            // come from any stored test with this position.
            if (CurrentCertificate.CurrentOption != Options.StartFresh &&
                baseViewModel.CurrentCertificate.Specification.ShouldUse)
            {
                var spec = baseViewModel.CurrentCertificate.Specification.EccentricityTestPoints.FirstOrDefault(x => x.TestPoint == position);

                if (spec != null)
                {
                    // Assigning through the property also sets readability, and sets tolerance
                    // unless a customer specification applies.
                    TestLoad = spec.TestLoad;

                    // Under a customer specification the tolerance is taken as given rather than
                    // derived from the load.
                    if (IsCustomerSpecification)
                        Tolerance = spec.Tolerance;
                }
            }
            else
            {
                //see if we have anything
                var test = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Position == position);

                if (test != null)
                {
                    TestLoad = (double)test.TestLoad;

                    _useIndividualLoadCells = test.UseIndividualLoadCells;
                    _useSections = test.UseSectionPositions;
                    _useMidSpans = test.UseMidSpanPositions;

                    if (IsCustomerSpecification)
                        Tolerance = (double)test.Tolerance;
                }
            }
            // Runs after the load and flags are final, so each new ReadingItem copies the final
            // TestLoad and tolerance in its constructor.
            UpdatePlatform();
        }

        public override double TestLoad
        {
            get
            {
                return _testLoad;
            }
            set
            {
                _testLoad = value;

                RaisePropertyChanged(() => TestLoad);

                // Readability depends on the load, so it is recalculated on every change and later
                // supplies the number format used by Save.
                Readability = CurrentCertificate.Device.GetReadability(_testLoad);

                // The tolerance is derived from the load only when no customer specification fixes
                // it.
                if (!IsCustomerSpecification)
                {
                    Tolerance = CurrentCertificate.GetTolerence(_testLoad, CurrentTest.Eccentricity);
                }

                UpdateReadings();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Discards every reading slot and creates a fresh PositionItem for each position on every
        /// axle. Readings entered earlier are not carried over; Restore reapplies stored values
        /// after rebuilding.
        /// </summary>
        void ResetReadings()
        {
            Readings.Clear();

            // Positions numbered 0 are skipped, so they never get a reading slot.
            foreach (var position in WeighingPlatform.Axles.SelectMany(x => x.Positions).Where(x => x.PositionNumber != 0).Select(pos => new PositionItem(this, pos)))
            {
                Readings.Add(position);
            }
            
            ResetFocus();
        }
        
        /// <summary>
        /// Builds the platform from the certificate's section counts and the current flags. A
        /// one-deck platform uses only the first count; any other type uses all three.
        /// </summary>
        void UpdatePlatform()
        {
            if (CurrentCertificate.Eccentricity.PlatformType == PlatformType.OneDeck)
            {
                WeighingPlatform = new Platform(CurrentCertificate.Eccentricity.NumberOfSections1, UseIndividualLoadCells, UseSections, UseMidSpans, Translations);
            }
            else
            {
                WeighingPlatform = new Platform(CurrentCertificate.Eccentricity.NumberOfSections1, CurrentCertificate.Eccentricity.NumberOfSections2, CurrentCertificate.Eccentricity.NumberOfSections3, UseIndividualLoadCells, UseSections, UseMidSpans, Translations);
            }

            RaisePropertyChanged(() => WeighingPlatform);

            // The reading slots are derived from the platform's positions, so they must be rebuilt
            // whenever the platform is replaced.
            ResetReadings();
        }

        /// <summary>
        /// Pushes the current load into every enabled reading. The shared tolerance is copied only
        /// under a customer specification; otherwise each ReadingItem works out its own in
        /// UpdateTolerance.
        /// </summary>
        protected sealed override void UpdateReadings()
        {
            Readings.ToList().ForEach(x =>
            {
                if (x.NearEnabled)
                {
                    if (IsCustomerSpecification)
                        x.NearReading.Tolerance = Tolerance;
                    x.NearReading.TestLoad = TestLoad;
                }

                if (x.MidEnabled)
                {
                    if (IsCustomerSpecification)
                        x.MidReading.Tolerance = Tolerance;
                    x.MidReading.TestLoad = TestLoad;
                }

                if (x.FarEnabled)
                {
                    if (IsCustomerSpecification)
                        x.FarReading.Tolerance = Tolerance;
                    x.FarReading.TestLoad = TestLoad;
                }
            });

            ResetFocus();
        }

        /// <summary>
        /// The range result compares the range against Tolerance, so a tolerance change must
        /// refresh both range bindings.
        /// </summary>
        protected override void ToleranceUpdated()
        {
            base.ToleranceUpdated();
            RaisePropertyChanged(() => RangeOfResults);
            RaisePropertyChanged(() => RangeOfResultsResult);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called by every ReadingItem when its reading changes, so one edited value refreshes the
        /// range, its result and the display format.
        /// </summary>
        public void ReadingChanged()
        {
            RaisePropertyChanged(() => RangeOfResults);
            RaisePropertyChanged(() => FormatString);
            RaisePropertyChanged(() => RangeOfResultsResult);
        }

        /// <summary>
        /// Spread between the highest and lowest value over all enabled near, mid and far readings.
        /// For example, readings 100.0, 100.2 and 99.9 give 100.2 - 99.9 = 0.3. With no reading
        /// slots the range is 0.
        /// </summary>
        public double RangeOfResults
        {
            get { 
                if (Readings.Count > 0)
                {
                    var min = double.MaxValue;
                    var max = double.MinValue;

                    // Min and max start at the extreme doubles, so the first enabled group
                    // replaces them and later groups only widen the range.
                    if (Readings.Any(x => x.MidEnabled))
                    {
                        // A slot's reading object is non-null exactly when its matching Enabled
                        // flag is set by PositionItem, so these filters pick the same items as the
                        // Any checks.
                        min = Readings.Where(x => x.MidReading != null).Min(x => x.MidReading.Reading);
                        max = Readings.Where(x => x.MidReading != null).Max(x => x.MidReading.Reading);
                    }

                    if (Readings.Any(x => x.NearEnabled))
                    {
                        min = Math.Min(min,
                            Readings.Where(x => x.NearReading != null).Min(x => x.NearReading.Reading));
                        max = Math.Max(max,
                            Readings.Where(x => x.NearReading != null).Max(x => x.NearReading.Reading));
                    }

                    if (Readings.Any(x => x.FarEnabled))
                    {
                        min = Math.Min(min,
                            Readings.Where(x => x.FarReading != null).Min(x => x.FarReading.Reading));
                        max = Math.Max(max,
                            Readings.Where(x => x.FarReading != null).Max(x => x.FarReading.Reading));
                    }

                    return (max - min);
                }

                return 0.0;
            }
        }

        /// <summary>
        /// Compares the tolerance with the range: a negative comparison fails, zero warns and a
        /// positive one passes. This getter has side effects: each evaluation adds or removes the
        /// failure explanation message, so bindings and Save both keep the messages current.
        /// </summary>
        public IndicationResult RangeOfResultsResult
        {
            get
            {
                var isUnder = Tolerance.AlmostCompare(RangeOfResults);
                if (isUnder < 0)
                {
                    AddInfo("RangeOfResultsFailedExplanation");
                    // Propagates the new failure message up to the parent view model.
                    UpdateParentMessages();
                    return IndicationResult.Fail;
                }
                RemoveMessage("RangeOfResultsFailedExplanation");
                if (isUnder == 0)
                    return IndicationResult.Warn;

                return IndicationResult.Pass;
            }
        }

        #endregion

        #region Observables
        
        public ObservableCollection<PositionItem> Readings { get; set; }

        /// <summary>
        /// Each flag setter raises all three flags because they are shown together. Each setter
        /// then rebuilds the platform, which replaces every reading slot.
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
                // SectionsOrMidSpansEnabled depends on this flag.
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
        /// True when either section or mid-span positions are in use.
        /// </summary>
        public bool SectionsOrMidSpansEnabled
        {
            get {
                return UseMidSpans || UseSections;
            }
        } 
        #endregion

        #region Main Page Focus

        /// <summary>
        /// Walks up the visual tree from the newly focused element to the first element that
        /// carries a TargetedReading value. It then selects that test point on the platform. For
        /// example, focusing a box inside an element tagged with reading 3 selects test point 3.
        /// </summary>
        public void LocalKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Used when no tagged ancestor is found.
            var taretSet = 1;

            //Scan from where the focus is currently down until we hit a target reading setter
            var deedUncast = e.NewFocus as System.Windows.DependencyObject;

            while (deedUncast != null) //Look through the visual-tree heirarchy
            {
                if (TargetedReading.HasReadingSet(deedUncast)) //Is this a target reading receiver
                {
                    //get the reading number from the current focus
                    taretSet = TargetedReading.GetReading(deedUncast);
                    break; 
                }
                deedUncast = deedUncast.GetParent(); //Not found, go one more up the heirarchy
            }

            // Zero or negative tags fall back to test point 1.
            if (taretSet <= 0)
                taretSet = 1;

            WeighingPlatform.SelectedTestPoint = taretSet;
        }

        #endregion

        #region Save / Restore
        /// <summary>
        /// Finds or creates the stored test for this Position. It writes the load, tolerance,
        /// layout flags, platform image and range analysis, then lets each position save its
        /// readings.
        /// </summary>
        public override void Save()
        {
            var test = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Position == Position);
            if (test == null)
            {
                test = new EccentricityTest { Position = Position };
                CurrentCertificate.Eccentricity.Tests.Add(test);
            }

            // The three layout flags are copied on every save, so the stored test always
            // matches the layout of the readings saved with it.
            test.UseIndividualLoadCells = UseIndividualLoadCells;
            test.UseSectionPositions = UseSections;
            test.UseMidSpanPositions = UseMidSpans;

            // Both values are stored with the format derived from the current readability.
            test.TestLoad = new NumberDisplay { Format = Readability.GetFormatString(), ActualValue = TestLoad };
            test.Tolerance = new NumberDisplay { Format = Readability.GetFormatString(), ActualValue = Tolerance };

            test.PlatformImage = WeighingPlatform.ImageToStore;
            
            var analysisResult = new AnalysisResultReading
            {
                RangeOfResults = new NumberDisplay {Format = Readability.GetFormatString(), ActualValue = RangeOfResults},
                Tolerance = new NumberDisplay {Format = Readability.GetFormatString(), ActualValue = Tolerance},
                Result = RangeOfResultsResult
            };

            // The analysis goes to the as-found slot only when the stored option is AsFound; any
            // other value, including a missing one via its default, goes to as-left.
            if (BaseViewModel.StoredOption.GetValueOrDefault() == Options.AsFound)
            {
                test.Analysis.AsFound = analysisResult;
            }
            else
            {
                test.Analysis.AsLeft = analysisResult;
            }

            // Each PositionItem picks its own as-found or as-left slot, from the certificate's
            // CurrentOption.
            Readings.ToList().ForEach(x => x.Save(test));
        }

        /// <summary>
        /// Expects a stored test for this Position; the lookup result is used without a null check.
        /// </summary>
        public override void Restore()
        {
            base.Restore();

            var eccentricityTest = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Position == Position);

            // Set before the flags are restored, so this setter pushes the load into the old
            // slots, which UpdatePlatform then replaces.
            TestLoad = (double)eccentricityTest.TestLoad;

            _useIndividualLoadCells = eccentricityTest.UseIndividualLoadCells;

            _useSections = eccentricityTest.UseSectionPositions;

            _useMidSpans = eccentricityTest.UseMidSpanPositions;

            if (IsCustomerSpecification)
                Tolerance = (double) eccentricityTest.Tolerance;

            // The platform is rebuilt once here with the restored flags. Values are restored
            // afterwards, because the rebuild creates new, empty reading slots.
            UpdatePlatform();

            foreach (var pos in Readings)
            {
                pos.Restore(eccentricityTest);
            }
        }
        #endregion

        #region Validation Classes
        
        /// <summary>
        /// One platform position with up to three reading slots. Near and far exist only on section
        /// positions that define those weights; mid exists on any position with a mid weight. Each
        /// Enabled flag mirrors whether its slot was created.
        /// </summary>
        public class PositionItem
        {
            EccentricityTestViewModel TestViewModel { get; set; }

            public int PositionNumber { get; set; }
            public bool IsSectionPostion { get; set; }
            public ReadingItem NearReading { get; set; }
            public ReadingItem MidReading { get; set; }
            public ReadingItem FarReading { get; set; }

            public bool NearEnabled { get; set; }
            public bool MidEnabled { get; set; }
            public bool FarEnabled { get; set; }

            public PositionItem(EccentricityTestViewModel testViewModel, Position position)
            {
                TestViewModel = testViewModel;

                PositionNumber = position.PositionNumber;

                if (position is SectionPosition)
                {
                    IsSectionPostion = true;

                    var sectionPos = position as SectionPosition;

                    if (sectionPos.NearWeight != null)
                    {
                        // Each reading takes the test point of the weight it represents, and is
                        // attached to the parent view model.
                        NearReading = new ReadingItem(testViewModel) {TestPoint = sectionPos.NearWeight.TestPoint};
                        NearEnabled = true;
                        NearReading.AttachToParent();
                    }
                    else
                    {
                        NearEnabled = false;
                    }

                    if (sectionPos.FarWeight != null)
                    {
                        FarReading = new ReadingItem(testViewModel) { TestPoint = sectionPos.FarWeight.TestPoint };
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
                    // A plain position never has near or far readings.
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
            /// Finds or creates the stored entry with this position number, then writes all three
            /// slots for the certificate's current option. A disabled slot is written as null, so
            /// any earlier value in that slot is cleared.
            /// </summary>
            public void Save(EccentricityTest test)
            {
                var eccentricityPosition = test.Positions.FirstOrDefault(x => x.PositionNumber == PositionNumber);
                if (eccentricityPosition == null)
                {
                    eccentricityPosition = new EccentricityPosition
                    {
                        PositionNumber = PositionNumber
                    };
                    test.Positions.Add(eccentricityPosition);
                }
    
                // Reading, deviation and tolerance are each converted through GetReadingPoint
                // before storing.
                var reading = !NearEnabled ? null : new EccentricityReading
                       {
                           Reading = NearReading.GetReadingPoint(NearReading.Reading),
                           Deviation = NearReading.GetReadingPoint(NearReading.Deviation),
                           Tolerance = NearReading.GetReadingPoint(NearReading.Tolerance),
                           Result = NearReading.Result
                       };

                var reading2 = !MidEnabled ? null : new EccentricityReading
                {
                    Reading = MidReading.GetReadingPoint(MidReading.Reading),
                    Deviation = MidReading.GetReadingPoint(MidReading.Deviation),
                    Tolerance = MidReading.GetReadingPoint(MidReading.Tolerance),
                    Result = MidReading.Result
                };

                var reading3 = !FarEnabled ? null : new EccentricityReading
                {
                    Reading = FarReading.GetReadingPoint(FarReading.Reading),
                    Deviation = FarReading.GetReadingPoint(FarReading.Deviation),
                    Tolerance = FarReading.GetReadingPoint(FarReading.Tolerance),
                    Result = FarReading.Result
                };

                if (TestViewModel.CurrentCertificate.CurrentOption == Options.AsFound)
                {
                    eccentricityPosition.NearAsFound = reading;
                    eccentricityPosition.MidAsFound = reading2;
                    eccentricityPosition.FarAsFound = reading3;
                }
                else
                {
                    eccentricityPosition.NearAsLeft = reading;
                    eccentricityPosition.MidAsLeft = reading2;
                    eccentricityPosition.FarAsLeft = reading3;
                }
            }
      
            /// <summary>
            /// Copies back only the reading and tolerance, and only from the as-found slots. A
            /// position with no stored entry keeps its empty readings.
            /// </summary>
            public virtual void Restore(EccentricityTest eccentricityTest)
            {
                var eccentricityPosition = eccentricityTest.Positions.FirstOrDefault(x => x.PositionNumber == PositionNumber);
                if (eccentricityPosition == null)
                    return;

                if (eccentricityPosition.NearAsFound != null)
                {
                    NearReading.Reading = (double)eccentricityPosition.NearAsFound.Reading;
                    NearReading.Tolerance = (double)eccentricityPosition.NearAsFound.Tolerance;
                }
                if (eccentricityPosition.FarAsFound != null)
                {
                    FarReading.Reading = (double)eccentricityPosition.FarAsFound.Reading;
                    FarReading.Tolerance = (double)eccentricityPosition.FarAsFound.Tolerance;
                }
                if (eccentricityPosition.MidAsFound != null)
                {
                    MidReading.Reading = (double)eccentricityPosition.MidAsFound.Reading;
                    MidReading.Tolerance = (double)eccentricityPosition.MidAsFound.Tolerance;
                }
            }
        }

        #region Validation Class

        /// <summary>
        /// One weight reading that takes its load and tolerance from the parent test and reports
        /// every change back to it.
        /// </summary>
        public class ReadingItem : VsWeighingReadingViewModel<EccentricityTestViewModel>
        {
            public ReadingItem(EccentricityTestViewModel testViewModel) : base(testViewModel)
            {
                // Copied once at creation; later load or tolerance changes reach this item through
                // the parent's UpdateReadings.
                TestLoad = testViewModel.TestLoad;

                if (testViewModel.IsCustomerSpecification)
                    Tolerance = testViewModel.Tolerance;
            }

            protected override void ReadingUpdated()
            {
                base.ReadingUpdated();
                // Lets the parent recompute the range and its result after this reading changes.
                TestViewModel.ReadingChanged();
            }

            protected override void UpdateTolerance()
            {
                // Under a customer specification the tolerance pushed by the parent is kept;
                // otherwise it is derived from this item's own load.
                if (!TestViewModel.IsCustomerSpecification)
                    Tolerance = TestViewModel.CurrentCertificate.GetTolerence(TestLoad, CurrentTest.Eccentricity);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// The enabled readings of every position, in the order near, mid, far, returned as child
        /// view models. The list is rebuilt on each access, so it always matches the current
        /// reading slots.
        /// </summary>
        public override System.Collections.Generic.List<BaseValidatingViewModel> Children
        {
            get
            {
                var children = new System.Collections.Generic.List<BaseValidatingViewModel>();
                foreach (var item in Readings)
                {
                    if (item.NearEnabled)
                    {
                        children.Add(item.NearReading);
                    }
                    if (item.MidEnabled)
                    {
                        children.Add(item.MidReading);
                    }
                    if (item.FarEnabled)
                    {
                        children.Add(item.FarReading);
                    }
                }
                return children;
            }
        }
    }
}
