/*
 * Drives the eccentricity test screen for a non-vehicle device. The operator picks a platter shape
 * and a test load, then enters one reading per test point. From these the view model works out
 * each point's deviation from the load and the spread (largest minus smallest) of all readings,
 * and checks both against tolerances from the certificate. Shape and load changes pass through
 * TestLoadUpdated and PlatformShapeChanged into ResetReadings, which rebuilds the nested
 * ReadingItem list; each reading change flows back through ReadingUpdated to recompute the spread
 * and the failed state. Save and Restore copy values to and from the first test of the
 * certificate's Eccentricity and set the skip flags for the as-found or as-left follow-up tests.
 */
using NorreRo.Core.ViewModels;
using VALTEMEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.CLV.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.ViewModels.Tests
{
    /// <summary>
    /// Holds the screen state shared with the ReadingItem children, which reach back through
    /// TestViewModel for the test load, the resetting flag and the spread recomputation.
    /// </summary>
    public class EccentricityNonVehicleViewModel : CLVBaseTestViewModel
    {
        /// <summary>
        /// Set true as the last step of the constructor; until then the TestLoad setter writes the
        /// backing field itself, afterwards only TestLoadUpdated does.
        /// </summary>
        private readonly bool isInitialized;
        /// <summary>
        /// One-based test point whose platter image is shown; starts at 0 until the constructor
        /// sets it.
        /// </summary>
        private int _currentReading;
        private double? _displayMinimum;
        private string _formatString;
        private bool _isPlatformEnabled;
        private bool _isPlatformHopper;
        private bool _isPlatformRail;
        private bool _isPlatformRectangular;
        private bool _isPlatformRound;
        private bool _isPlatformTriangular;
        private double? _maximum;
        /// <summary>
        /// Finest readability among the readings, set by RefreshRangeOfResults.
        /// </summary>
        private double _maximumDeviationReadability;
        private DelegateCommand _platformShapeChangeCommand;
        private string _platterImageUri;
        private double _rangeOfResult;
        private string _rangeOfResultsFormatString;
        private bool _showMaxDeviation;
        private bool _showTestResult;
        private bool _showTolerance;
        /// <summary>
        /// Null means no load has been entered; each reading's Deviation is then null.
        /// </summary>
        private double? _testLoad;
        private bool _testLoadEnabled;
        private double? _tolerance;
        private double _toleranceReadability;
        private string _unitOfMeasure;
        /// <summary>
        /// Tolerance for the spread of readings, always taken without the acceptance tolerance,
        /// unlike _tolerance.
        /// </summary>
        private double? _rangeOfResultsTolerance;

        public EccentricityNonVehicleViewModel(BaseTestRunViewModel<ICLVCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            Readings = new ObservableCollection<ReadingItem>();
            Position = position;
            IsPlatformEnabled = true;
            UnitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;
            IsPlatformRectangular = true; //Set the Default Shape
            // Moving from the initial 0 to 1 triggers the first platter image update.
            CurrentReading = 1;

            //Set it to zero first;
            var testLoad = 0.0;

            //Set the Verification and tolerance
            Verification = CurrentCertificate.Device.GetVerification(testLoad);
            // The format comes from the verification for a zero load, before any real load is
            // known.
            FormatString = Verification.GetFormatString();
            DisplayMinimum = 0d;

            // Same bound as MaximumIndication, which the reading validator uses; a coarsest-range
            // capacity of 150 gives 300.
            Maximum = CurrentCertificate.Device.GetMaxCapacity(RangeOption.CoarsestRange) * 2; //Double the max range
            ReadingRange = CurrentCertificate.Device.GetRange(testLoad);

            // isInitialized is still false and ValuesEntered is unset, so this runs
            // TestLoadUpdated(0) at once, which builds the first set of readings for the
            // rectangular shape.
            TestLoad = testLoad;
            // Only the as-found pass enables the load for editing; the getter also requires
            // IsEditingEnabled.
            TestLoadEnabled = CurrentCertificate.CurrentOption == Options.AsFound;

            //Make sure editing is only enabled if the values have been entered so the user can't just edit
            ValuesEntered = false;

            ShowMaxDeviation = true;
            ShowTestResult = true;

            //if this test has been stored and we are editing the values then show it (the as-left pass)
            if (BaseViewModel.StoredOption == Options.AsLeft || BaseViewModel.StoredOption == (Options.AsFound | Options.AsLeft))
            {
                IsPlatformEnabled = false; //not editable, so just show existing shape, select it and load weight
                // The shape is applied before the load so that the reset run by TestLoadUpdated
                // builds the reading count of the stored shape. The stored shape must be non-null,
                // because SetPlatterShape calls Equals on it.
                SetPlatterShape(base.CurrentCertificate.Eccentricity.Tests[0].PlatterShape);
                // Still before initialization, so no confirmation is involved and TestLoadUpdated
                // recomputes the tolerances for the stored load.
                TestLoad = base.CurrentCertificate.Eccentricity.Tests[0].TestLoad;
            }
            else
            {
                //first check for "emulation"
                if (CurrentCertificate.Specification.ShouldUse
                    && !string.IsNullOrEmpty(CurrentCertificate.Specification.EccentricityPlatterShape))
                {
                    // The load is set first, which resets readings for the current shape; the
                    // explicit ResetReadings after the shape change brings the reading count in
                    // line with the specification's shape.
                    TestLoad = CurrentCertificate.Specification.EccentricityTestLoad;
                    SetPlatterShape(CurrentCertificate.Specification.EccentricityPlatterShape);
                    ResetReadings();
                }

                //then check for inspection data
                if (CurrentCertificate.InspectionData.UseInspectionData)
                {
                    // Runs after the specification block, so when both sources are active the
                    // inspection data's load and shape win.
                    TestLoad = CurrentCertificate.InspectionData.EccentricityTestLoad;
                    // A null shape is skipped because SetPlatterShape would throw on it; the
                    // current shape then stays.
                    if (CurrentCertificate.InspectionData.EccentricityPlatterShape != null)
                        SetPlatterShape(CurrentCertificate.InspectionData.EccentricityPlatterShape);
                    ResetReadings();
                }
            }

            //if we're performing the as found but the load isn't set from the emulation or are importing the inspection data
            if (CurrentCertificate.CurrentOption == Options.AsFound
                && !CurrentCertificate.Specification.ShouldUse
                && !CurrentCertificate.InspectionData.UseInspectionData)
            {
                // Only the backing field is nulled. TestLoadUpdated is not rerun, so the
                // tolerances and reading loads built for zero stay in place, and every Deviation
                // reports null until a load is entered.
                TestLoad = null;
            }

            // Re-applies the current shape through SetPlatterShape, which refreshes the platter
            // image.
            UpdateTranslationsLocal();
            Translations.CollectionChanged += TranslationsCollectionChanged;

            // From here on, the TestLoad setter no longer writes the field itself.
            isInitialized = true;
        }
        
        public bool IsPlatformEnabled
        {
            // Shape selection needs both this flag and the base class's IsEditingEnabled; the
            // setter raises no change notification.
            get { return (_isPlatformEnabled && IsEditingEnabled); }
            set { _isPlatformEnabled = value; }
        }

        /// <summary>
        /// One item per test point, numbered from 1, rebuilt by ResetReadings whenever the needed
        /// count changes.
        /// </summary>
        public ObservableCollection<ReadingItem> Readings { get; set; }

        public override string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set
            {
                _unitOfMeasure = value;
                RaisePropertyChanged(() => UnitOfMeasure);
            }
        }

        /// <summary>
        /// Tracks whether the platform changed or the selected shape 
        /// did.
        /// </summary>
        public bool PlatformChanged { get; set; }

        /// <summary>
        /// Uses to manage the shape of the platterimage, when the value 
        /// is changed
        /// </summary>
        public bool IsPlatformRectangular
        {
            get { return _isPlatformRectangular; }
            set
            {
                // Applies the value. Passing true marks PlatformChanged, so the next
                // PlatformShapeChangeCommand resets the readings. Clearing the flag (value false)
                // neither updates the image nor marks a change.
                Action<bool> raise = (changePlatform) =>
                {
                    _isPlatformRectangular = value;
                    RaisePropertyChanged(() => IsPlatformRectangular);
                    if (value)
                        UpdatePlatterImage();
                    if (changePlatform)
                        PlatformChanged = true;
                };

                //only verify platform change if Values are entered and this value is true but it wasn't before
                if (ValuesEntered && value && !_isPlatformRectangular)
                {
                    // Once readings have been entered, switching to this shape hands the
                    // translated prompt and the apply step to RaiseVerifyChange, so the flag
                    // changes only if that callback runs.
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                        () => raise(true));
                }
                else
                {
                    // Without entered values, selecting applies at once and, since value is true,
                    // still marks PlatformChanged; deselecting only clears the flag.
                    raise(value);
                }
            }
        }

        public bool IsPlatformRound
        {
            get { return _isPlatformRound; }
            set
            {
                // Same confirm-then-apply pattern as IsPlatformRectangular.
                Action<bool> raise = (changePlatform) =>
                {
                    _isPlatformRound = value;
                    RaisePropertyChanged(() => IsPlatformRound);
                    if (value)
                        UpdatePlatterImage();
                    if (changePlatform)
                        PlatformChanged = true;
                };

                //only verify platform change if Values are entered and this value is true but it wasn't before
                if (ValuesEntered && value && !_isPlatformRound)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                        () => raise(true));
                }
                else
                {
                    raise(value);
                }
            }
        }

        public bool IsPlatformHopper
        {
            get { return _isPlatformHopper; }
            set
            {
                // Same confirm-then-apply pattern as IsPlatformRectangular; a selected hopper
                // needs 4 readings.
                Action<bool> raise = (changePlatform) =>
                {
                    _isPlatformHopper = value;
                    RaisePropertyChanged(() => IsPlatformHopper);
                    if (value)
                        UpdatePlatterImage();
                    if (changePlatform)
                        PlatformChanged = true;
                };

                //only verify platform change if Values are entered and this value is true but it wasn't before
                if (ValuesEntered && value && !_isPlatformHopper)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                        () => raise(true));
                }
                else
                {
                    raise(value);
                }
            }
        }

        public bool IsPlatformRail
        {
            get { return _isPlatformRail; }
            set
            {
                // Same confirm-then-apply pattern as IsPlatformRectangular; a selected rail needs
                // 3 readings.
                Action<bool> raise = (changePlatform) =>
                {
                    _isPlatformRail = value;
                    RaisePropertyChanged(() => IsPlatformRail);
                    if (value)
                        UpdatePlatterImage();
                    if (changePlatform)
                        PlatformChanged = true;
                };

                //only verify platform change if Values are entered and this value is true but it wasn't before
                if (ValuesEntered && value && !_isPlatformRail)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                        () => raise(true));
                }
                else
                {
                    raise(value);
                }
            }
        }

        public bool IsPlatformTriangular
        {
            get { return _isPlatformTriangular; }
            set
            {
                // Same confirm-then-apply pattern as IsPlatformRectangular.
                Action<bool> raise = (changePlatform) =>
                {
                    _isPlatformTriangular = value;
                    RaisePropertyChanged(() => IsPlatformTriangular);
                    if (value)
                        UpdatePlatterImage();
                    if (changePlatform)
                        PlatformChanged = true;
                };

                //only verify platform change if Values are entered and this value is true but it wasn't before
                if (ValuesEntered && value && !_isPlatformTriangular)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                        () => raise(true));
                }
                else
                {
                    raise(value);
                }
            }
        }

        public double? TestLoad
        {
            get { return _testLoad; }
            set
            {
                // Before initialization the field is written here too, so a null load can be
                // stored. Afterwards a null is ignored, and non-null loads reach the field only
                // through TestLoadUpdated.
                if (!isInitialized)
                    _testLoad = value;

                // A null load triggers no further work: no tolerance update and no reset.
                if (value.HasValue)
                {
                    if (ValuesEntered)
                    {
                        // With readings already entered, the change runs only through the
                        // confirmation callback, because TestLoadUpdated resets every reading.
                        ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyTestLoadChange"],
                                                             () => TestLoadUpdated(value.Value));
                    }
                    else
                    {
                        TestLoadUpdated(value.Value);
                    }
                }
            }
        }

        public bool TestLoadEnabled
        {
            // Editable only when the constructor enabled it (the as-found pass) and editing is
            // allowed overall.
            get { return _testLoadEnabled && IsEditingEnabled; }
            set
            {
                _testLoadEnabled = value;
                RaisePropertyChanged(() => TestLoadEnabled);
            }
        }

        public double? DisplayMinimum
        {
            get { return _displayMinimum; }
            set
            {
                _displayMinimum = value;
                RaisePropertyChanged(() => DisplayMinimum);
            }
        }

        public double? Minimum
        {
            // Fixed lower bound of 0, matching MinimumIndication.
            get { return 0; }
        }

        public double? Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                RaisePropertyChanged(() => Maximum);
                // Also raises Minimum and TestLoad, so listeners re-read the bounds together with
                // the value.
                RaisePropertyChanged(() => Minimum);
                RaisePropertyChanged(() => TestLoad);
            }
        }

        public string FormatString
        {
            get { return _formatString; }
            set
            {
                _formatString = value;
                RaisePropertyChanged(() => FormatString);
            }
        }

        public double ToleranceReadability
        {
            get { return _toleranceReadability; }
            set
            {
                _toleranceReadability = value;
                RaisePropertyChanged(() => ToleranceReadability);
            }
        }

        public double MaximumDeviationReadability
        {
            get { return _maximumDeviationReadability; }
            set
            {
                _maximumDeviationReadability = value;
                RaisePropertyChanged(() => MaximumDeviationReadability);
            }
        }

        public string RangeOfResultsFormatString
        {
            get { return _rangeOfResultsFormatString; }
            set
            {
                _rangeOfResultsFormatString = value;
                RaisePropertyChanged(() => RangeOfResultsFormatString);
            }
        }

        public int CurrentReading
        {
            get { return _currentReading; }
            set
            {
                // The image is rebuilt only when the point actually changes; refocusing within the
                // same reading leaves it alone.
                var prevReading = _currentReading;
                _currentReading = value;

                if (prevReading != _currentReading)
                {
                    UpdatePlatterImage();
                }
            }
        }

        public string PlatterImageUri
        {
            get { return _platterImageUri; }
            set
            {
                _platterImageUri = value;
                RaisePropertyChanged(() => PlatterImageUri);
            }
        }

        public virtual double RangeOfResult
        {
            get { return _rangeOfResult; }
            set
            {
                _rangeOfResult = value;
                // The format comes from the device's verification without a load argument, not
                // from the one for the test load.
                RangeOfResultsFormatString = CurrentCertificate.Device.GetVerification().GetFormatString();
                RaisePropertyChanged(() => RangeOfResult);
                RaisePropertyChanged(() => RangeOfResultResult);

                // The test fails if the spread is judged Fail or any reading's Result is Fail;
                // Save uses the same rule for the skip flags.
                EccentricityFailed = RangeOfResultResult == IndicationResult.Fail || Readings.Any(x => x.Result == IndicationResult.Fail);

                // The keyed error message is added or removed to mirror EccentricityFailed, before
                // the property is raised and validated.
                if (EccentricityFailed)
                {
                    AddError("EccentricityFailed");
                }
                else
                {
                    RemoveMessage("EccentricityFailed");
                }

                RaisePropertyChanged(() => EccentricityFailed);
                this.ValidateProperty(() => EccentricityFailed);
            }
        }

        public IndicationResult RangeOfResultResult
        {
            get
            {
                // A missing spread tolerance counts as 0. A negative comparison of tolerance
                // against spread gives Fail, zero gives Pass, and a positive result gives NotSet.
                var compareResult = RangeOfResultsTolerance.GetValueOrDefault().AlmostCompare(RangeOfResult);
                if (compareResult < 0)
                    return IndicationResult.Fail;

                if (compareResult == 0)
                    return IndicationResult.Pass;

                return IndicationResult.NotSet;
            }
        }

        public double? Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                RaisePropertyChanged(() => Tolerance);
            }
        }

        public bool ShowTestResult
        {
            get { return _showTestResult; }
            set
            {
                _showTestResult = value;
                RaisePropertyChanged(() => ShowTestResult);
            }
        }

        public bool ShowMaxDeviation
        {
            get { return _showMaxDeviation; }
            set
            {
                _showMaxDeviation = value;
                RaisePropertyChanged(() => ShowMaxDeviation);
            }
        }

        public bool ShowTolerance
        {
            get { return _showTolerance; }
            set
            {
                _showTolerance = value;
                RaisePropertyChanged(() => ShowTolerance);
            }
        }

        /// <summary>
        /// Set by ReadingItem.ReadingUpdated when a reading changes outside a reset, and cleared by
        /// ResetReadings; while it is true, shape and load changes go through confirmation.
        /// </summary>
        public bool ValuesEntered { get; set; }

        /// <summary>
        /// True only while ResetReadings runs, so the reading updates it causes don't count as
        /// entered values.
        /// </summary>
        public bool ResettingReadings { get; private set; }

        public DelegateCommand PlatformShapeChangeCommand
        {
            get
            {
                // Created once, on first access. It passes PlatformChanged, so it resets readings
                // only after a shape setter has flagged a change.
                return _platformShapeChangeCommand ??
                    (_platformShapeChangeCommand = new DelegateCommand(
                        o => PlatformShapeChanged(PlatformChanged)));
            }
        }

        public override List<BaseValidatingViewModel> Children
        {
            // Exposes the readings to the base class as child view models.
            get { return Readings.ToList<BaseValidatingViewModel>(); }
        }

        public override bool IsValid
        {
            // Valid only when the base state and every reading are valid; an empty list adds no
            // condition.
            get { return base.IsValid && Readings.All(y => y.IsValid); }
        }

        public double MinimumIndication
        {
            get { return 0; }
        }

        public double MaximumIndication
        {
            // Recomputed on each access from the coarsest range; it equals Maximum for as long as
            // the device capacity is unchanged.
            get { return CurrentCertificate.Device.GetMaxCapacity(RangeOption.CoarsestRange) * 2; }
        }

        private void UpdateTranslationsLocal()
        {
            // Passes the current shape name back through SetPlatterShape, which clears all five
            // flags, selects one again and refreshes the platter image.
            SetPlatterShape(GetPlatterShape());
        }

        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Sets the Platter Shape based upon the passed string.  If the string doesn't match
        /// any of the known shapes, no shape is selected.
        /// </summary>
        public void SetPlatterShape(string platter)
        {
            // All flags are cleared first so that at most one stays set; clearing never prompts
            // and never marks PlatformChanged.
            IsPlatformRectangular = false;
            IsPlatformRail = false;
            IsPlatformRound = false;
            IsPlatformTriangular = false;
            IsPlatformHopper = false;

            // Matching ignores case, so each name from GetPlatterShape maps back to its flag; for
            // example, RoundCLV selects IsPlatformRound. Both square and RectangleCLV select
            // rectangular, and an unknown name leaves no flag set. The argument must be non-null
            // because Equals is called on it.
            if (platter.Equals("square", StringComparison.InvariantCultureIgnoreCase) || platter.Equals("rectangleCLV", StringComparison.InvariantCultureIgnoreCase))
                IsPlatformRectangular = true;
            else if (platter.Equals("roundCLV", StringComparison.InvariantCultureIgnoreCase))
                IsPlatformRound = true;
            else if (platter.Equals("triangleCLV", StringComparison.InvariantCultureIgnoreCase))
                IsPlatformTriangular = true;
            else if (platter.Equals("rail", StringComparison.InvariantCultureIgnoreCase))
                IsPlatformRail = true;
            else if (platter.Equals("hopper", StringComparison.InvariantCultureIgnoreCase))
                IsPlatformHopper = true;
        }

        public EccentricityTest GetInitializedEccentricityTest()
        {
            // Returns a test with default values, which Save appends when the certificate has
            // none.
            return new EccentricityTest();
        }

        public virtual void StoreTestValues(EccentricityTest test)
        {
            // Each stored value, including the per-reading tolerance, is given the
            // range-of-results format string.
            test.TestLoad = TestLoad;
            test.PlatterShape = GetPlatterShape();
            test.Tolerance = Tolerance;
            test.Tolerance.Format = RangeOfResultsFormatString;
            test.RangeOfResultTolerance = RangeOfResultsTolerance;
            test.RangeOfResultTolerance.Format = RangeOfResultsFormatString;

            // The side is chosen by the base view model's stored option. Exactly AsFound writes
            // the as-found fields; any other value, including the combined option, writes the
            // as-left fields.
            if (BaseViewModel.StoredOption == Options.AsFound)
            {
                test.AsFoundRangeOfResults = RangeOfResult;
                test.AsFoundRangeOfResults.Format = RangeOfResultsFormatString;
                test.AsFoundResult = RangeOfResultResult;
            }
            else
            {
                test.AsLeftRangeOfResults = RangeOfResult;
                test.AsLeftRangeOfResults.Format = RangeOfResultsFormatString;
                test.AsLeftResult = RangeOfResultResult;
            }
        }

        public override void FailScreen()
        {
            // Save runs first, so the skip flags it computes are then overwritten here.
            Save();
            // Every as-left follow-up test is skipped; the chained assignment copies
            // SkipAsLeftTests into each individual flag.
            CurrentCertificate.SkipAsLeftTests = true;
            CurrentCertificate.SkipAsLeftDeviceConfiguration =
            CurrentCertificate.SkipAsLeftRepeatability =
            CurrentCertificate.SkipAsLeftErrorOfIndicationStrain =
            CurrentCertificate.SkipAsLeftStrainLoad =
            CurrentCertificate.SkipAsLeftPerformance =
            CurrentCertificate.SkipAsLeftTests;
            // During the as-found pass of a non-vehicle device, the as-found follow-up tests are
            // skipped as well.
            if(CurrentCertificate.CurrentOption == Options.AsFound && !CurrentCertificate.Device.IsVehicleDevice)
            {
                CurrentCertificate.SkipAsFoundTests = true;
                CurrentCertificate.SkipAsFoundDeviceConfiguration =
                CurrentCertificate.SkipAsFoundRepeatability =
                CurrentCertificate.SkipAsFoundErrorOfIndicationStrain =
                CurrentCertificate.SkipAsFoundStrainLoad =
                CurrentCertificate.SkipAsFoundPerformance =
                CurrentCertificate.SkipAsFoundTests;
            }
        }

        public override void Save()
        {
            // Only the first test in the list is used; an empty list gets a new one appended.
            var eccentricityTest = CurrentCertificate.Eccentricity.Tests.FirstOrDefault();

            if (eccentricityTest == null)
            {
                eccentricityTest = GetInitializedEccentricityTest();
                CurrentCertificate.Eccentricity.Tests.Add(eccentricityTest);
            }

            // Skip flags are computed only for non-vehicle devices; vehicle devices just store
            // their values.
            if (!CurrentCertificate.Device.IsVehicleDevice)
            {
                // Matches the condition in ReadingItem.Save: the as-found pass, or an as-left pass
                // when not both options are performed, writes the as-found flags. For example, a
                // failing reading during as-found sets SkipAsFoundTests and the five flags chained
                // from it to true.
                if (CurrentCertificate.CurrentOption == Options.AsFound || (CurrentCertificate.CurrentOption == Options.AsLeft && CurrentCertificate.OptionsPerformed != UniqueOption.AsFoundAndAsLeft))
                {
                    CurrentCertificate.SkipAsFoundTests = RangeOfResultResult == IndicationResult.Fail || Readings.Any(x => x.Result == IndicationResult.Fail);
                    CurrentCertificate.SkipAsFoundDeviceConfiguration =
                    CurrentCertificate.SkipAsFoundRepeatability =
                    CurrentCertificate.SkipAsFoundErrorOfIndicationStrain =
                    CurrentCertificate.SkipAsFoundStrainLoad =
                    CurrentCertificate.SkipAsFoundPerformance =
                    CurrentCertificate.SkipAsFoundTests;
                }
                else
                {
                    CurrentCertificate.SkipAsLeftTests = RangeOfResultResult == IndicationResult.Fail || Readings.Any(x => x.Result == IndicationResult.Fail);
                    CurrentCertificate.SkipAsLeftDeviceConfiguration =
                    CurrentCertificate.SkipAsLeftRepeatability =
                    CurrentCertificate.SkipAsLeftErrorOfIndicationStrain =
                    CurrentCertificate.SkipAsLeftStrainLoad =
                    CurrentCertificate.SkipAsLeftPerformance =
                    CurrentCertificate.SkipAsLeftTests;
                }
            }

            // Values are stored after the flags; each reading then finds or adds its own entry by
            // test point.
            StoreTestValues(eccentricityTest);

            foreach (var readingItem in Readings)
            {
                readingItem.Save(eccentricityTest);
            }
        }

        public override void Restore()
        {
            // Indexing the first test needs at least one entry in the list; the null check covers
            // only a null entry.
            base.Restore();
            var eccentricityTest = CurrentCertificate.Eccentricity.Tests[0];
            if (eccentricityTest == null)
                return;

            // Goes through the setter, so if values were already entered the load change waits for
            // confirmation.
            TestLoad = eccentricityTest.TestLoad;
            SetPlatterShape(eccentricityTest.PlatterShape);
            // Resets the readings to the restored shape's count before they are filled, so the
            // stored points line up by test point.
            PlatformShapeChanged(true);

            // Each item pulls its stored point; an item with no stored point keeps its current
            // reading.
            foreach (var readingItem in Readings)
            {
                readingItem.Restore(eccentricityTest);
            }
        }

        public void LocalKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            //find the reading user control - first get the focused DependencyObject
            int reading = 1;
            // Walks up from the newly focused element through its parents until one carries a
            // TargetedReading value.
            for (DependencyObject c = e.NewFocus as DependencyObject;
                 c != null;
                 c = c.GetParent())
            {
                //look for the TargetedReading value
                if (TargetedReading.HasReadingSet(c))
                {
                    //looking for the value to set the current reading, found, find that value
                    reading = TargetedReading.GetReading(c);
                    break;
                }

            }

            // Focus outside any reading element, or a non-positive value, falls back to the first
            // point.
            if (reading <= 0)
                reading = 1;

            CurrentReading = reading;
        }

        protected virtual void TestLoadUpdated(double value)
        {
            // The raw value is stored first, because the verification lookup reads it back through
            // TestLoad.
            _testLoad = value;
            Verification = CurrentCertificate.Device.GetVerification(TestLoad.Value);
            // Only the stored load is rounded to the verification; LastLoad, the range and both
            // tolerances use the unrounded value.
            _testLoad = _testLoad.Value.RoundToNearest(Verification);
            LastLoad = value;
            ReadingRange = CurrentCertificate.Device.GetRange(value);
            var useAccept = CurrentCertificate.UseAcceptanceTolerance;
            // The per-reading tolerance follows the certificate's acceptance setting, while the
            // spread tolerance never does.
            Tolerance = CurrentCertificate.GetNonVehicleTolerance(value, useAccept);
            RangeOfResultsTolerance = CurrentCertificate.GetNonVehicleTolerance(value, false);
            // A null tolerance shows as 0.
            ToleranceReadability = Tolerance.GetValueOrDefault();

            RaisePropertyChanged(() => TestLoad);
            // Readings are always reset after a load change and pick up the new rounded load,
            // which is why a change after values were entered asks for confirmation.
            PlatformShapeChanged(true);
            ResetVerificationTestLoad();
            RaisePropertyChanged(() => RangeOfResultsFormatString);
            ResetFocus();
        }

        public double? RangeOfResultsTolerance
        {
            get { return _rangeOfResultsTolerance; }
            set
            {
                _rangeOfResultsTolerance = value;
                RaisePropertyChanged(() => RangeOfResultsTolerance);
            }
        }

        /// <summary>
        /// Does nothing when passed false, which is how the command ignores use without a flagged
        /// shape change; otherwise it resets focus, image and readings, then clears the flag.
        /// </summary>
        private void PlatformShapeChanged(bool shapeChanged)
        {
            if (shapeChanged)
            {
                ResetFocus();
                UpdatePlatterImage();
                ResetReadings();
                PlatformChanged = false;
            }
        }

        public virtual void ResetReadings()
        {
            // Clearing ValuesEntered lets the next shape or load change apply without
            // confirmation; the resetting flag stops the item updates below from setting it again.
            ValuesEntered = false;
            ResettingReadings = true;

            var readingCount = Readings.Count();
            // Rail needs 3 points, hopper 4, and rectangular, round or triangular 5.
            var readingsNeeded = IsPlatformRail ? 3 : (IsPlatformHopper ? 4 : 5);

            // A count mismatch discards every item; rectangular (5) to rail (3) rebuilds points 1
            // to 3, while round to triangular keeps the five existing items and their readings.
            if (readingCount != readingsNeeded)
                Readings.Clear();

            ReadingItem firstReading = null;
            for (var i = 0; i < readingsNeeded; i++)
            {
                // Items are matched by their 1-based TestPoint, so a kept list is reused in place.
                var readingItem = Readings.FirstOrDefault(x => x.TestPoint == i + 1);
                if (readingItem == null)
                {
                    // The first new item gets no first reading; items created after it link to
                    // item 1 for their deviation format, and a kept item keeps the link it was
                    // created with.
                    readingItem = new ReadingItem(this, firstReading) { TestPoint = i + 1 };
                    Readings.Add(readingItem);
                    readingItem.AttachToParent();
                }

                // With a null load, the items' loads are left untouched.
                if (TestLoad != null)
                    readingItem.TestLoad = TestLoad.Value;

                if (i == 0)
                {
                    firstReading = readingItem;
                    // Only the first item is asked to refresh IsEnabled.
                    readingItem.UpdateEnabled();
                }
            }

            // Deviations refresh once every item exists, which also refreshes the spread display.
            RefreshDeviations();

            ResettingReadings = false;
        }

        public void UpdatePlatterImage()
        {
            var shape = GetPlatterShape();
            // A hopper at point 3 gives
            // /NorreRo.Core;component/Resources/Images/Hopper/Reading3.png.
            PlatterImageUri = string.Format("/NorreRo.Core;component/Resources/Images/{0}/Reading{1}.png", shape,
                                            CurrentReading);
        }

        public string GetPlatterShape()
        {
            // Checked in a fixed order, with RectangleCLV as the fallback, so having no flag set
            // still reports rectangular.
            if (IsPlatformRail)
                return "Rail";
            if (IsPlatformRound)
                return "RoundCLV";
            if (IsPlatformTriangular)
                return "TriangleCLV";
            if (IsPlatformHopper)
                return "Hopper";

            return "RectangleCLV";
        }

        public override void UpdateParentErrors()
        {
            // Both this and UpdateParentMessages only re-raise Messages.
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        public bool EccentricityFailed { get; set; }

        protected virtual void RefreshRangeOfResults()
        {
            // Raises notifications without recomputing the spread; ReadingUpdated does that.
            RaisePropertyChanged(() => RangeOfResult);
            RaisePropertyChanged(() => RangeOfResultResult);

            // Taking the minimum picks the finest readability among the items; the count guard
            // keeps Min off an empty list.
            if (Readings.Count > 0)
                MaximumDeviationReadability = Readings.Min(x => x.Readability);
        }

        private void RefreshDeviations()
        {
            foreach (var item in Readings)
            {
                item.RefreshDeviation();
            }
        }

        internal void ReadingUpdated()
        {
            // The spread is the largest minus the smallest reading; 100.0, 100.2, 99.9, 100.1 and
            // 100.0 give about 0.3, which the RangeOfResult setter then judges. Skipped when there
            // are no readings.
            if (Readings.Count > 0)
                RangeOfResult = Readings.Max(x => x.Reading) - Readings.Min(y => y.Reading);
        }

        /// <summary>
        /// One test point: its reading, its deviation from the parent's test load, and pass or fail
        /// against the item tolerance.
        /// </summary>
        public class ReadingItem : CLVNonVehicleWeighingReadingViewModel<EccentricityNonVehicleViewModel>
        {
            /// <summary>
            /// Null for the first item; for the others, the item at test point 1 at the time they
            /// were created.
            /// </summary>
            private readonly ReadingItem _firstReading;

            public ReadingItem(EccentricityNonVehicleViewModel model, ReadingItem firstReading)
                : base(model)
            {
                _firstReading = firstReading;
                AddIsValidListener(model);
            }

            public double? Deviation
            {
                get
                {
                    double reading = Reading;
                    // Uses the parent's load rather than the item's own, so a null parent load
                    // gives a null deviation; a reading of 100.2 at load 100 gives about 0.2.
                    double? testLoad = TestViewModel.TestLoad;
                    if(testLoad == null)
                    {
                        return null;
                    }
                    return reading - testLoad.GetValueOrDefault();
                }
            }

            public string DeviationFormatString
            {
                get
                {
                    // The first item always uses its own format.
                    if (_firstReading == null)
                    {
                        return FormatString;
                    }

                    // Other items keep their own format when their readability is finer than the
                    // first item's, and otherwise borrow the first item's; 0.01 against 0.1 keeps
                    // the item's own.
                    return CurrentRange.Readability < _firstReading.CurrentRange.Readability ? FormatString : _firstReading.FormatString;
                }
            }

            public double AbsDeviation
            {
                // A null deviation counts as 0.
                get { return Math.Abs(Deviation.GetValueOrDefault()); }
            }

            public IndicationResult DeviationResult
            {
                get
                {
                    // Same mapping as RangeOfResultResult, comparing the item tolerance with the
                    // absolute deviation.
                    var compareResult = Tolerance.AlmostCompare(AbsDeviation);
                    if (compareResult < 0)
                        return IndicationResult.Fail;

                    if (compareResult == 0)
                        return IndicationResult.Pass;

                    return IndicationResult.NotSet;
                }
            }


            public string UnitOfMeasure
            {
                get { return TestViewModel.UnitOfMeasure; }
            }

            public override double Reading
            {
                get { return base.Reading; }
                set
                {
                    base.Reading = value; 
                    // The base chain moved the range to the test load; the reading keeps the value entered.
                    _reading = value;
                    // Refreshes this item's deviation display, then lets the parent recompute the
                    // spread and the failed state.
                    RefreshDeviation();
                    
                    TestViewModel.ReadingUpdated();
                }
            }

            protected override void ReadingUpdated(double load, double tare = 0.0)
            {
                // The range and readability always follow the item's own test load with no tare,
                // whatever arguments are passed in; the Reading setter keeps the value entered.
                base.ReadingUpdated(TestLoad, 0.0);
                // Changes made while ResetReadings runs don't count as entered values.
                if (!TestViewModel.ResettingReadings)
                {
                    TestViewModel.ValuesEntered = true;
                    // A change to the first item refreshes every item, because the others take
                    // their deviation format from it.
                    if (_firstReading == null)
                    {
                        TestViewModel.RefreshDeviations();
                    }
                }
                RefreshDeviation();
            }

            public string FormatString
            {
                // The format is derived from the item's Increment.
                get { return Increment.GetFormatString(); }
            }

            public virtual void RefreshDeviation()
            {
                RaisePropertyChanged(() => Deviation);
                RaisePropertyChanged(() => DeviationResult);
                RaisePropertyChanged(() => DeviationFormatString);

                // Each refresh also refreshes the parent's spread display, so a full refresh
                // touches it once per item.
                TestViewModel.RefreshRangeOfResults();
            }

            protected virtual EccentricityReadingPoint GetReadingPoint()
            {
                EccentricityReadingPoint test = new EccentricityReadingPoint();
                test.Reading = Reading;
                test.Deviation = Deviation;
                // Reading and deviation share the item's format; the tolerance is stored without
                // one.
                test.Reading.Format = FormatString;
                test.Tolerance = Tolerance;
                test.Result = Result;

                //can't set the format if the value is NULL
                if (test.Deviation != null)
                    test.Deviation.Format = FormatString;

                return test;
            }

            protected override void UpdateTolerance()
            {
                bool useAccept = CurrentCertificate.UseAcceptanceTolerance;
                // Uses the item's own load, so it matches the parent's Tolerance whenever both
                // loads agree.
                Tolerance = CurrentCertificate.GetNonVehicleTolerance(TestLoad, useAccept);
            }

            public void Save(EccentricityTest eccentricityTest)
            {
                var readingList = eccentricityTest.Readings;
                // Found or added by test point, so a later Save overwrites the same entry.
                var readingItem = readingList.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (readingItem == null)
                {
                    readingItem = new EccentricityReading { TestPoint = TestPoint };
                    readingList.Add(readingItem);
                }

                // Built once and written to only one side, under the same condition as the
                // parent's Save, so it lands on the same side as the skip flags.
                var readingPoint = GetReadingPoint();

                //if this is the first time performing the as found test...or we previously failed...support "as left"
                if (CurrentCertificate.CurrentOption == Options.AsFound || (CurrentCertificate.CurrentOption == Options.AsLeft && CurrentCertificate.OptionsPerformed != UniqueOption.AsFoundAndAsLeft))
                {
                    readingItem.AsFound = readingPoint;
                }
                else
                {
                    readingItem.AsLeft = readingPoint;
                }
            }

            public virtual void Restore(EccentricityTest eccentricityTest)
            {
                var reading = eccentricityTest.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (reading == null)
                    return;
                // Reads the as-found side only when the stored option is exactly AsFound, matching
                // StoreTestValues.
                RestoreReadingPoint(TestViewModel.BaseViewModel.StoredOption == Options.AsFound
                                  ? reading.AsFound
                                  : reading.AsLeft);
            }

            protected virtual void RestoreReadingPoint(EccentricityReadingPoint point)
            {
                // Goes through the Reading setter, so the deviation and the parent's spread are
                // recomputed.
                Reading = point.Reading;
            }

            public void UpdateEnabled()
            {
                // Only raises the notification; the value comes from the base class.
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public class ReadingItemValidator : NorreRo.Core.Common.BaseValidator<EccentricityNonVehicleViewModel.ReadingItem>
        {
            public ReadingItemValidator()
            {
                // Readings must lie between 0 and twice the coarsest-range capacity, and only
                // while editing is enabled; a capacity of 150 allows 0 to 300, and anything else
                // reports the Indication0To2Max message.
                RuleFor(x => x.Reading)
                    .Must((vm, f) => f >= vm.TestViewModel.MinimumIndication && f <= vm.TestViewModel.MaximumIndication)
                    .When(x => x.IsEditingEnabled, ApplyConditionTo.AllValidators)
                    .WithMessage("Indication0To2Max");
            }
        }
    }
}
