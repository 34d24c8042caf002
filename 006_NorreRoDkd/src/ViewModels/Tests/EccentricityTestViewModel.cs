/*
 * Runs one eccentricity test position of a certificate: it holds the test load, tare choice,
 * platter shape and a list of nested ReadingItem points, and copies them to and from the
 * certificate's eccentricity test whose Order equals Position. A change of test load or tare, or a
 * confirmed shape change, goes through PlatformShapeChanged to ResetReadings, which rebuilds 3, 4
 * or 5 points by shape and prefills them with zero or the CMV. Each ReadingItem takes its
 * deviation from the first point, or from its own value under tare, and calls back so the parent
 * recomputes the maximum deviation and its result. ValuesEntered is set by user readings and
 * cleared around programmatic changes; it decides whether a tare or shape change must be confirmed
 * first. Save and Restore use the as-found or as-left slot picked by the run's stored option.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VALTEMEX.WPF.Core;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels.Tests
{
    /// <summary>
    /// TestLoad, ValuesEntered, CurrentCertificate, BaseViewModel, Position and ResetFocus are
    /// inherited and used here without being declared.
    /// </summary>
    public class EccentricityTestViewModel : DkdBaseTestWithTestLoadViewModel
    {
        private bool _noEccentricityTest;
        private bool _isPlatformEnabled;
        private IEccentricityCalculations _calculations;
        private ObservableCollection<ReadingItem> _readings;
        private bool _isPlatformRectangular;
        private bool _isPlatformRound;
        private bool _isPlatformLong;
        private bool _isPlatformTriangular;
        private bool _isCmvVisible;
        private bool _useTare;
        private bool _useTareEnabled;
        private double? _minimum;
        private double? _maximum;
        private double _readability;
        private string _formatString;
        private double _increment;
        private double _decrement;
        private double _toleranceReadability;
        private string _toleranceFormatString;
        private double _maximumDeviationReadability;
        private string _maximumDeviationFormatString;
        /// <summary>
        /// One-based index of the reading that has focus; it picks the platter image file.
        /// </summary>
        private int _currentReading;
        private string _platterImageUri;
        /// <summary>
        /// Null when GetTolerance finds no annex tolerance; every comparison below then treats it
        /// as 0.
        /// </summary>
        private double? _tolerance;
        private bool _showTestResult;
        private bool _showMaxDeviation;
        private bool _showTolerance;
        private DelegateCommand _platformShapeChangeCommand;

        #region Private Properties

        /// <summary>
        /// Test load given to the constructor; its AssociatedTolerance picks the saved test and
        /// reading point subclasses, and its IsAnnex gates GetTolerance.
        /// </summary>
        private TestLoad StoredTestLoad { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. Readings must exist before UseTare is set at the specification step,
        /// because TareUpdated rebuilds readings. The shape flag set at 74 builds an image for
        /// reading 0, and setting CurrentReading from 0 to 1 rebuilds it as Reading1. ValuesEntered
        /// is cleared before every tare or shape change so those setters apply at once instead of
        /// prompting. Later blocks override earlier ones: Godot shape, then manufacturer annex,
        /// then as-left continuation.
        /// </summary>
        public EccentricityTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position, TestLoad testLoad)
            : base(baseViewModel, position)
        {
            StoredTestLoad = testLoad;

            IsCmvVisible = CurrentCertificate.UseCmv;

            IsAnnex = testLoad.IsAnnex;
            IsEuramet = testLoad.IsEuramet;

            Position = position;

            UseTareEnabled = true;

            IsPlatformEnabled = true;

            IsPlatformRectangular = true;

            Readings = new ObservableCollection<ReadingItem>();
            CurrentReading = 1;

            // A missing load counts as 0, and the readability is looked up for that value.
            double load = testLoad.Load ?? 0;

            Readability = CurrentCertificate.Device.GetReadability(load);

            FormatString = Readability.GetFormatString();

            Minimum = testLoad.Min;
            Maximum = testLoad.Max;

            TestLoad = load;

            TestLoadEnabled = !testLoad.IsLocked;

            ValuesEntered = false;

            // Specs are listed per position and positions are one-based, so position 1 reads index
            // 0; the Count check keeps the index in range.
            if (CurrentCertificate.Specification.ShouldUse &&
                CurrentCertificate.Specification.EccentricitySpecs.Count >= position)
            {
                UseTare = CurrentCertificate.Specification.EccentricitySpecs[position - 1].UseTare;
            }

            ValuesEntered = false;

            // The verdict starts visible only for a customer annex tolerance; the manufacturer
            // block below can also turn it on.
            ShowMaxDeviation = IsAnnex;
            ShowTestResult = IsAnnex && CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer;

            //Godot device
            if (CurrentCertificate.Device.IsPlatterShapeDefined && CurrentCertificate.Device.IsGodot)
            {
                // On a Godot device with a defined shape, the device's shape replaces the
                // rectangular default.
                ValuesEntered = false;
                SetPlatterShape(CurrentCertificate.Device.EccentricitySettings.PlatterShape);
            }

            //Manufacturer tolerance
            if (CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer && IsAnnex)
            {
                // A manufacturer annex tolerance forces tare on and locks it, and takes the shape
                // from device settings without the IsPlatterShapeDefined check used above.
                ValuesEntered = false;
                UseTareEnabled = false;
                UseTare = true;
                ShowTestResult = true;
                string platterShape = CurrentCertificate.Device.EccentricitySettings.PlatterShape;
                ValuesEntered = false;
                SetPlatterShape(platterShape);
            }

            //Continue
            if (BaseViewModel.StoredOption == Options.AsLeft)
            {
                // An as-left continuation copies tare and shape from the stored test at index
                // position - 1 and locks both, so that entry must already exist;
                // PlatformShapeChanged(true) then rebuilds the readings for that shape.
                ValuesEntered = false;
                UseTareEnabled = false;
                UseTare = CurrentCertificate.Eccentricity.Tests[position - 1].UsesTare;
                IsPlatformEnabled = false;
                ValuesEntered = false;
                SetPlatterShape(CurrentCertificate.Eccentricity.Tests[position - 1].PlatterShape);
                PlatformShapeChanged(true);
            }
        }

        #endregion

        #region Public Methods

        public bool NoEccentricityTest
        {
            get
            {
                return _noEccentricityTest;
            }
            set
            {
                // The setter goes through SetNoEccentricityTest, so the side effects there run on
                // every assignment.
                SetNoEccentricityTest(value);
            }
        }

        /// <summary>
        /// Marks the test as not performed. Only as-found and as-left-only runs add or remove the
        /// info message. It then raises change for every flag that depends on IsEditingEnabled and
        /// asks each reading to re-query IsEnabled, so the whole screen locks or unlocks together.
        /// </summary>
        public void SetNoEccentricityTest(bool value)
        {
            _noEccentricityTest = value;

            if (BaseViewModel.StoredOption == Options.AsFound || BaseViewModel.StoredOption == Options.AsLeftOnly)
            {
                if (_noEccentricityTest)
                {
                    BaseViewModel.AddInfo("NoEccentricity");
                }
                else
                {
                    BaseViewModel.RemoveMessage("NoEccentricity");
                }
            }

            RaisePropertyChanged(() => NoEccentricityTest);
            RaisePropertyChanged(() => IsEditingEnabled);
            RaisePropertyChanged(() => IsReadingEnabled);
            RaisePropertyChanged(() => UseTareEnabled);
            RaisePropertyChanged(() => TestLoadEnabled);
            RaisePropertyChanged(() => IsPlatformEnabled);

            foreach (ReadingItem readingItem in Readings)
            {
                readingItem.UpdateEnabled();
            }

            ResetFocus();
        }

        /// <summary>
        /// UseTareEnabled, IsPlatformEnabled and each reading's enabled state all AND with this, so
        /// marking no test disables them all.
        /// </summary>
        public override bool IsEditingEnabled => base.IsEditingEnabled && !NoEccentricityTest;

        /// <summary>
        /// Clears all four flags, then sets one by case-insensitive match; "square" and "rectangle"
        /// both give rectangular. An unrecognised name leaves all four false, which GetPlatterShape
        /// reports as "Rectangle". Clearing never prompts, but setting a flag true prompts once
        /// values are entered, which is why callers clear ValuesEntered first. A null name throws
        /// at Equals. This only sets flags and the image; it does not rebuild readings.
        /// </summary>
        public void SetPlatterShape(string platter)
        {
            IsPlatformRectangular = false;
            IsPlatformLong = false;
            IsPlatformRound = false;
            IsPlatformTriangular = false;

            if (platter.Equals("square", StringComparison.InvariantCultureIgnoreCase) ||
                platter.Equals("rectangle", StringComparison.InvariantCultureIgnoreCase))
            {
                IsPlatformRectangular = true;
            }
            else if (platter.Equals("round", StringComparison.InvariantCultureIgnoreCase))
            {
                IsPlatformRound = true;
            }
            else if (platter.Equals("triangle", StringComparison.InvariantCultureIgnoreCase))
            {
                IsPlatformTriangular = true;
            }
            else if (platter.Equals("long", StringComparison.InvariantCultureIgnoreCase))
            {
                IsPlatformLong = true;
            }
        }

        /// <summary>
        /// The setter raises no change notification; SetNoEccentricityTest raises it when editing
        /// is toggled.
        /// </summary>
        public bool IsPlatformEnabled
        {
            get
            {
                return _isPlatformEnabled && IsEditingEnabled;
            }
            set
            {
                _isPlatformEnabled = value;
            }
        }

        public bool IsEuramet { get; set; }
        public bool IsAnnex { get; set; }

        /// <summary>
        /// Resolved from Proxy.Current on first use and kept for later calls.
        /// </summary>
        public IEccentricityCalculations Calculations
        {
            get { return _calculations ?? (_calculations = Proxy.Current.Get<IEccentricityCalculations>()); }
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Picks the test subclass from the stored load's associated tolerance: customer,
        /// manufacturer, process and verification each get their own type, and a missing load or
        /// any other tolerance gives a plain EccentricityTest. Save calls this only when no test
        /// exists at this position.
        /// </summary>
        public EccentricityTest GetInitializedEccentricityTest()
        {
            EccentricityTest eccentricityTest;

            if (this.StoredTestLoad != null && this.StoredTestLoad.AssociatedTolerance == ToleranceType.Customer)
            {
                eccentricityTest = new CustomerEccentricityTest();
            }
            else if (this.StoredTestLoad != null && this.StoredTestLoad.AssociatedTolerance == ToleranceType.Manufacturer)
            {
                eccentricityTest = new ManufacturerEccentricityTest();
            }
            else if (this.StoredTestLoad != null && this.StoredTestLoad.AssociatedTolerance == ToleranceType.Process)
            {
                eccentricityTest = new ProcessEccentricityTest();
            }
            else if (this.StoredTestLoad != null && this.StoredTestLoad.AssociatedTolerance == ToleranceType.Verification)
            {
                eccentricityTest = new VerificationEccentricityTest();
            }
            else
            {
                eccentricityTest = new EccentricityTest();
            }

            return eccentricityTest;
        }

        /// <summary>
        /// Copies the screen state into the test. Members such as test.Cmv take a double and then
        /// carry a Format, so their type converts implicitly from double. The customer tolerance is
        /// formatted with the reading format, the manufacturer tolerance with
        /// ToleranceFormatString.
        /// </summary>
        public virtual void StoreTestValues(EccentricityTest test)
        {
            test.Order = Position;
            test.UsesTare = UseTare;

            test.TestLoad = TestLoad;
            test.Cmv = Cmv;
            test.Cmv.Format = FormatString;

            test.IsEuramet = IsEuramet;
            test.IsAnnex = IsAnnex;

            test.PlatterShape = GetPlatterShape();

            if (test is CustomerEccentricityTest)
            {
                (test as CustomerEccentricityTest).Tolerance = Tolerance ?? 0;
                (test as CustomerEccentricityTest).Tolerance.Format = FormatString;
            }
            else if (test is ManufacturerEccentricityTest)
            {
                (test as ManufacturerEccentricityTest).Tolerance = Tolerance ?? 0;
                (test as ManufacturerEccentricityTest).Tolerance.Format = ToleranceFormatString;
            }
            else if (test is ProcessEccentricityTest)
            {
                // A process test keeps one tolerance entry per required weighing accuracy, matched
                // by almost-equal accuracy or added when missing, so saving twice updates the same
                // entries.
                var processTest = test as ProcessEccentricityTest;

                // These tolerances use the finest range's format, not the one for this load.
                string format = CurrentCertificate.Device.GetReadability(RangeOption.FinestRange).GetFormatString();

                foreach (double weighingAccuracy in CurrentCertificate.GetRequiredWeighingAccuracies())
                {
                    var tolerance = processTest.Tolerances.FirstOrDefault(x => x.RequiredWeighingAccuracy.AlmostEqual(weighingAccuracy));

                    if (tolerance == null)
                    {
                        tolerance = new ProcessTolerance();
                        processTest.Tolerances.Add(tolerance);
                    }

                    tolerance.RequiredWeighingAccuracy = weighingAccuracy;
                    tolerance.RequiredWeighingAccuracy.Format = weighingAccuracy.GetPercentFormatString();
                    // Half the load times the accuracy: load 1000 with accuracy 0.001 gives 0.5.
                    tolerance.Tolerance = TestLoad * weighingAccuracy / 2;
                    tolerance.Tolerance.Format = format;

                    IndicationResult result = IndicationResult.Pass;

                    // The tolerance is compared with the maximum deviation: tolerance 0.5 against
                    // deviation 0.6 compares negative and fails, a near-equal pair gives a
                    // warning, and a larger tolerance passes.
                    int nCompare = tolerance.Tolerance.ActualValue.AlmostCompare(MaximumDeviation);

                    if (nCompare < 0)
                        result = IndicationResult.Fail;

                    if (nCompare == 0)
                        result = IndicationResult.Warning;

                    // A tolerance below the readability cannot be resolved, so it overrides the
                    // failed or warning result and is left without a verdict (Na).
                    if (tolerance.Tolerance < Readability)
                        result = IndicationResult.Na;

                    // Only the slot for the current run is written; the other run's result is
                    // kept.
                    if (this.BaseViewModel.StoredOption == Options.AsFound)
                    {
                        tolerance.AsFoundResult = result;
                    }
                    else
                    {
                        tolerance.AsLeftResult = result;
                    }
                }
            }

            // The maximum deviation goes to the matching slot, formatted with the finest
            // readability among the readings.
            if (BaseViewModel.StoredOption == Options.AsFound)
            {
                test.AsFoundMaxDeviation = MaximumDeviation;
                test.AsFoundMaxDeviation.Format = MaximumDeviationFormatString;
            }
            else
            {
                test.AsLeftMaxDeviation = MaximumDeviation;
                test.AsLeftMaxDeviation.Format = MaximumDeviationFormatString;
            }
        }

        /// <summary>
        /// Finds the test whose Order equals Position, or creates and adds one. StoreTestValues
        /// sets Order to Position, so later saves find the same object. Each reading then writes
        /// its own point.
        /// </summary>
        public override void Save()
        {
            EccentricityTest test = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Order == Position);

            if (test == null)
            {
                test = GetInitializedEccentricityTest();
                CurrentCertificate.Eccentricity.Tests.Add(test);
            }

            StoreTestValues(test);

            foreach (ReadingItem readingItem in Readings)
            {
                readingItem.Save(test);
            }
        }

        /// <summary>
        /// Does nothing when no test is saved at this position. UseTare is restored before the
        /// readings because TareUpdated rebuilds them and would wipe restored values. ValuesEntered
        /// is cleared before each step so the setters apply without prompting, and cleared at the
        /// end so restored readings do not count as user entries.
        /// </summary>
        public override void Restore()
        {
            base.Restore();

            EccentricityTest test = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Order == Position);

            if (test == null)
            {
                return;
            }

            ValuesEntered = false;

            UseTare = test.UsesTare;

            ValuesEntered = false;

            TestLoad = test.TestLoad;

            ValuesEntered = false;

            SetPlatterShape(test.PlatterShape);

            ValuesEntered = false;

            foreach (ReadingItem readingItem in Readings)
            {
                readingItem.Restore(test);
            }

            ValuesEntered = false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Updates current readings when the keyboard focus changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        new public void LocalKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Walks up from the newly focused element to the first ancestor with a TargetedReading
            // value; focus inside the third point's panel sets 3, and focus outside any point
            // keeps 1. The method is declared with new, so a call through a base-typed reference
            // runs the base version.
            int reading = 1;
            for (var dependency = e.NewFocus as DependencyObject; dependency != null; dependency = dependency.GetParent())
            {
                if (TargetedReading.HasReadingSet(dependency))
                {
                    reading = TargetedReading.GetReading(dependency);
                    break;
                }
            }
            // If the reading value isn't a positive integer, upgrade it to 1
            CurrentReading = reading <= 0 ? 1 : reading;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter raises no notification; the constructor creates the collection once and
        /// ResetReadings edits it in place.
        /// </summary>
        public ObservableCollection<ReadingItem> Readings
        {
            get
            {
                return _readings;
            }
            set
            {
                _readings = value;
            }
        }

        /// <summary>
        /// Set when a shape change goes through the confirmation prompt or a flag is set true
        /// directly; the command reads it to decide whether to rebuild readings, and
        /// PlatformShapeChanged clears it.
        /// </summary>
        public bool PlatformChanged { get; set; }

        /// <summary>
        /// All four shape setters follow this pattern. Switching to this shape after values were
        /// entered asks for confirmation and applies only on accept, marking PlatformChanged.
        /// Otherwise the change applies at once with value passed as changePlatform, so a direct
        /// true also marks PlatformChanged and a false does not. The image updates only when the
        /// flag turns true.
        /// </summary>
        public bool IsPlatformRectangular
        {
            get
            {
                return _isPlatformRectangular;
            }
            set
            {
                Action<bool> changeAction = (bool changePlatform) =>
                    {
                        _isPlatformRectangular = value;
                        RaisePropertyChanged(() => IsPlatformRectangular);
                        if (value)
                        {
                            UpdatePlatterImage();
                        }

                        if (changePlatform)
                        {
                            PlatformChanged = true;
                        }
                    };

                if (ValuesEntered && value && !_isPlatformRectangular)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                                                         () => changeAction(true));
                }
                else
                {
                    changeAction(value);
                }
            }
        }

        /// <summary>
        /// Round gets five points in ResetReadings, the same as rectangular.
        /// </summary>
        public bool IsPlatformRound
        {
            get
            {
                return _isPlatformRound;
            }
            set
            {
                Action<bool> changeAction = (bool changePlatform) =>
                    {
                        _isPlatformRound = value;
                        RaisePropertyChanged(() => IsPlatformRound);
                        if (value)
                        {
                            UpdatePlatterImage();
                        }

                        if (changePlatform)
                        {
                            PlatformChanged = true;
                        }
                    };

                if (ValuesEntered && value && !_isPlatformRound)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                                                         () => changeAction(true));
                }
                else
                {
                    changeAction(value);
                }
            }
        }

        /// <summary>
        /// Long gets three points in ResetReadings, the fewest of any shape.
        /// </summary>
        public bool IsPlatformLong
        {
            get
            {
                return _isPlatformLong;
            }
            set
            {
                Action<bool> changeAction = (bool changePlatform) =>
                {
                    _isPlatformLong = value;
                    RaisePropertyChanged(() => IsPlatformLong);
                    if (value)
                    {
                        UpdatePlatterImage();
                    }

                    if (changePlatform)
                    {
                        PlatformChanged = true;
                    }
                };

                if (ValuesEntered && value && !_isPlatformLong)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                                                         () => changeAction(true));
                }
                else
                {
                    changeAction(value);
                }
            }
        }

        /// <summary>
        /// Triangular gets four points in ResetReadings.
        /// </summary>
        public bool IsPlatformTriangular
        {
            get
            {
                return _isPlatformTriangular;
            }
            set
            {
                Action<bool> changeAction = (bool changePlatform) =>
                {
                    _isPlatformTriangular = value;
                    RaisePropertyChanged(() => IsPlatformTriangular);
                    if (value)
                    {
                        UpdatePlatterImage();
                    }

                    if (changePlatform)
                    {
                        PlatformChanged = true;
                    }
                };

                if (ValuesEntered && value && !_isPlatformTriangular)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyPlatformChange"],
                                                         () => changeAction(true));
                }
                else
                {
                    changeAction(value);
                }
            }
        }

        public bool IsCmvVisible
        {
            get
            {
                return _isCmvVisible;
            }
            set
            {
                _isCmvVisible = value;
                RaisePropertyChanged(() => IsCmvVisible);
            }
        }

        /// <summary>
        /// Once values are entered, any assignment asks for confirmation, even one that repeats the
        /// current value. TareUpdated runs at once or on accept and rebuilds the readings, so
        /// entered values are replaced.
        /// </summary>
        public bool UseTare
        {
            get
            {
                return _useTare;
            }
            set
            {
                if (ValuesEntered)
                {
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyTareChange"],
                                                         () => TareUpdated(value));
                }
                else
                {
                    TareUpdated(value);
                }
            }
        }

        /// <summary>
        /// The stored flag is ANDed with IsEditingEnabled, so marking no test also disables tare.
        /// </summary>
        public bool UseTareEnabled
        {
            get
            {
                return _useTareEnabled && IsEditingEnabled;
            }
            set
            {
                _useTareEnabled = value;
                RaisePropertyChanged(() => UseTareEnabled);
            }
        }

        public double? Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                RaisePropertyChanged(() => Minimum);
            }
        }

        public double? Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                RaisePropertyChanged(() => Maximum);
            }
        }

        /// <summary>
        /// Setting the readability also rebuilds FormatString, so FormatString follows the last
        /// readability assigned.
        /// </summary>
        public double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaisePropertyChanged(() => Readability);

                FormatString = _readability.GetFormatString();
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

        public double Increment
        {
            get { return _increment; }
            set
            {
                _increment = value;
                RaisePropertyChanged(() => Increment);
            }
        }

        public double Decrement
        {
            get { return _decrement; }
            set
            {
                _decrement = value;
                RaisePropertyChanged(() => Decrement);
            }
        }

        /// <summary>
        /// Uses GetFullFormatString, unlike the other readabilities here; TestLoadUpdated feeds it
        /// the tolerance value itself.
        /// </summary>
        public double ToleranceReadability
        {
            get { return _toleranceReadability; }
            set
            {
                _toleranceReadability = value;
                RaisePropertyChanged(() => ToleranceReadability);

                ToleranceFormatString = _toleranceReadability.GetFullFormatString();
            }
        }

        public string ToleranceFormatString
        {
            get { return _toleranceFormatString; }
            set
            {
                _toleranceFormatString = value;
                RaisePropertyChanged(() => ToleranceFormatString);
            }
        }

        /// <summary>
        /// RefreshMaximumDeviation sets this to the smallest readability among the readings, which
        /// rebuilds the format used when saving the maximum deviation.
        /// </summary>
        public double MaximumDeviationReadability
        {
            get { return _maximumDeviationReadability; }
            set
            {
                _maximumDeviationReadability = value;
                RaisePropertyChanged(() => MaximumDeviationReadability);

                MaximumDeviationFormatString = _maximumDeviationReadability.GetFormatString();
            }
        }

        public string MaximumDeviationFormatString
        {
            get { return _maximumDeviationFormatString; }
            set
            {
                _maximumDeviationFormatString = value;
                RaisePropertyChanged(() => MaximumDeviationFormatString);
            }
        }

        /// <summary>
        /// Rounded to the readability in TestLoadUpdated; it prefills readings when tare is off and
        /// is passed as the tare when tare is on.
        /// </summary>
        public double Cmv { get; set; }

        public bool CmvIsValid { get; set; }

        /// <summary>
        /// The image is rebuilt only when the value actually changes, and no change notification is
        /// raised.
        /// </summary>
        public int CurrentReading
        {
            get
            {
                return _currentReading;
            }
            set
            {
                var oldValue = _currentReading;
                _currentReading = value;

                if (oldValue != _currentReading)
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

        /// <summary>
        /// Largest absolute deviation across readings; the first point's null deviation counts as
        /// 0, and an empty list gives 0. Deviations null, 0.2, -0.5 and 0.1 give 0.5.
        /// </summary>
        public virtual double MaximumDeviation
        {
            get
            {
                if (Readings != null && Readings.Count > 0)
                {
                    return Readings.Max(x => Math.Abs(x.Deviation.GetValueOrDefault(0)));
                }

                return 0;
            }
        }

        /// <summary>
        /// A null tolerance counts as 0, so with no tolerance any nonzero deviation fails and a
        /// zero deviation warns; tolerance 0.5 against maximum 0.5 gives a warning.
        /// </summary>
        public IndicationResult MaximumDeviationResult
        {
            get
            {
                int nCompare = Tolerance.GetValueOrDefault().AlmostCompare(MaximumDeviation);

                if (nCompare < 0)
                    return IndicationResult.Fail;

                if (nCompare == 0)
                    return IndicationResult.Warning;

                return IndicationResult.Pass;
            }
        }

        public double? Tolerance
        {
            get
            {
                return _tolerance;
            }
            set
            {
                _tolerance = value;
                RaisePropertyChanged(() => Tolerance);
            }
        }

        public bool ShowTestResult
        {
            get
            {
                return _showTestResult;
            }
            set
            {
                _showTestResult = value;
                RaisePropertyChanged(() => ShowTestResult);
            }
        }

        public bool ShowMaxDeviation
        {
            get
            {
                return _showMaxDeviation;
            }
            set
            {
                _showMaxDeviation = value;
                RaisePropertyChanged(() => ShowMaxDeviation);
            }
        }

        public bool ShowTolerance
        {
            get
            {
                return _showTolerance;
            }
            set
            {
                _showTolerance = value;
                RaisePropertyChanged(() => ShowTolerance);
            }
        }

        #endregion

        /// <summary>
        /// Recomputes everything that depends on the load. The tolerance comes first because
        /// ToleranceReadability reads it, and the readability is set before the CMV is rounded to
        /// it. The readings are rebuilt last so they are prefilled with the rounded CMV.
        /// </summary>
        protected override void TestLoadUpdated(double value)
        {
            base.TestLoadUpdated(value);

            Tolerance = GetTolerance();
            CmvResult cmvResult = Calculations.GetCmv(CurrentCertificate, TestLoad);

            CmvIsValid = cmvResult.IsValid;

            Readability = CurrentCertificate.Device.GetReadability(TestLoad);
            ToleranceReadability = Tolerance.GetValueOrDefault();

            Cmv = cmvResult.Cmv.RoundToNearest(Readability);

            RaisePropertyChanged(() => TestLoad);
            RaisePropertyChanged(() => Cmv);
            RaisePropertyChanged(() => CmvIsValid);

            //update CMV readings
            PlatformShapeChanged(true);
            ResetFocus();
        }

        /// <summary>
        /// Stores the flag without prompting and rebuilds readings: under tare each point restarts
        /// at 0, otherwise at the CMV.
        /// </summary>
        private void TareUpdated(bool value)
        {
            _useTare = value;
            RaisePropertyChanged(() => UseTare);
            PlatformShapeChanged(true);
            ResetFocus();
        }

        /// <summary>
        /// True only while ResetReadings runs, so ReadingItem can tell prefilled values from user
        /// entries.
        /// </summary>
        public bool ResettingReadings { get; private set; }

        /// <summary>
        /// Built on first use. It rebuilds readings only when PlatformChanged is set, so running it
        /// after no shape change does nothing.
        /// </summary>
        public DelegateCommand PlatformShapeChangeCommand
        {
            get
            {
                return _platformShapeChangeCommand ?? (_platformShapeChangeCommand = new DelegateCommand(
                                                                                                         (o) =>
                                                                                                         {
                                                                                                             PlatformShapeChanged(PlatformChanged);
                                                                                                         }));
            }
        }

        /// <summary>
        /// Rebuilds the image and readings, then clears PlatformChanged so the command does not
        /// rebuild again until the next change.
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

        /// <summary>
        /// Resets all readings based on platform shape and reading configuration
        /// </summary>
        virtual public void ResetReadings()
        {
            // Clearing ValuesEntered keeps the rebuild from counting as user input, and
            // ResettingReadings stops each prefill from setting it again.
            ValuesEntered = false;
            ResettingReadings = true;

            int count = Readings.Count();
            // Long gives 3 points, triangular 4, and rectangular or round 5. The list is cleared
            // only when its count differs, so round to rectangle keeps the existing items and only
            // resets their values, while rectangle to long rebuilds them.
            int full = IsPlatformLong ? 3 : (IsPlatformTriangular ? 4 : 5);

            if (count != full)
            {
                Readings.Clear();
            }

            ReadingItem firstReading = null;
            for (int i = 0; i < full; ++i)
            {
                // Items are matched by one-based TestPoint. A new item after the first receives
                // the first item, which its Deviation subtracts from; reused items keep the first
                // item they were built with.
                var readingItem = Readings.FirstOrDefault(x => x.TestPoint == i + 1);
                if (readingItem == null)
                {
                    readingItem = new ReadingItem(this, firstReading) { TestPoint = i + 1 };
                    Readings.Add(readingItem);
                    readingItem.AttachToParent();
                }

                // Under tare each point starts at 0, otherwise at the CMV.
                readingItem.Reading = UseTare ? 0 : Cmv;

                // Under tare the first point is disabled and stays at 0; without tare it is
                // editable as the reference reading.
                if (i == 0)
                {
                    firstReading = readingItem;
                    readingItem.IsEnabled = !UseTare;
                    readingItem.UpdateEnabled();
                }
            }

            // Deviations are refreshed only after all values are set, so none reads a half-filled
            // list.
            RefreshDeviations();
            ResettingReadings = false;
        }

        /// <summary>
        /// Only annex test loads get a tolerance. Process uses half of load times required
        /// accuracy, so 2000 with 0.001 gives 1.0. Customer and manufacturer return the stored
        /// value, and verification or a non-annex load gives null.
        /// </summary>
        public double? GetTolerance()
        {
            if (StoredTestLoad != null && StoredTestLoad.IsAnnex)
            {
                if (StoredTestLoad.AssociatedTolerance == ToleranceType.Process)
                {
                    return TestLoad * CurrentCertificate.RequiredWeighingAccuracy / 2.0;
                }

                if (StoredTestLoad.AssociatedTolerance == ToleranceType.Customer)
                {
                    return StoredTestLoad.Tolerance;
                }

                if (StoredTestLoad.AssociatedTolerance == ToleranceType.Manufacturer)
                {
                    return StoredTestLoad.Tolerance;
                }
            }

            return null;
        }

        /// <summary>
        /// Joins the shape name and current reading into a resource path, so Round with reading 3
        /// ends in Round/Reading3.png.
        /// </summary>
        public void UpdatePlatterImage()
        {
            string platterString = GetPlatterShape();
            PlatterImageUri =
                string.Format("/NorreRo.Core;component/Resources/Images/{0}/Reading{1}.png", platterString,
                              CurrentReading);
        }

        /// <summary>
        /// Checks Long, then Round, then Triangle, and falls back to Rectangle when no flag is set.
        /// The result is also saved as PlatterShape, and SetPlatterShape accepts it back
        /// case-insensitively.
        /// </summary>
        public string GetPlatterShape()
        {
            string platterString = "";

            if (IsPlatformLong)
            {
                platterString = "Long";
            }
            else if (IsPlatformRound)
            {
                platterString = "Round";
            }
            else if (IsPlatformTriangular)
            {
                platterString = "Triangle";
            }
            else
            {
                platterString = "Rectangle";
            }

            return platterString;
        }

        /// <summary>
        /// A new list each time, so callers see a snapshot of the current readings.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => Readings.ToList<BaseValidatingViewModel>();

        /// <summary>
        /// Every reading's RefreshDeviation calls this, so a full refresh raises these
        /// notifications once per reading. An empty list keeps the last readability.
        /// </summary>
        protected virtual void RefreshMaximumDeviation()
        {
            RaisePropertyChanged(() => MaximumDeviation);
            RaisePropertyChanged(() => MaximumDeviationResult);

            if (Readings.Count > 0)
            {
                MaximumDeviationReadability = Readings.Min(x => x.Readability);
            }
        }

        private void RefreshDeviations()
        {
            foreach (ReadingItem readingItem in Readings)
            {
                readingItem.RefreshDeviation();
            }
        }

        /// <summary>
        /// One test point; it holds its parent and the first point of the list it was built in.
        /// </summary>
        public class ReadingItem : DkdWeighingReadingViewModel<EccentricityTestViewModel>
        {
            private readonly EccentricityTestViewModel _model;
            /// <summary>
            /// Null for test point 1, which ResetReadings creates first; Deviation reads it for
            /// every other point.
            /// </summary>
            private readonly ReadingItem _firstReading;
            private bool _isEnabled;

            public ReadingItem(EccentricityTestViewModel model, ReadingItem firstReading)
                : base(model)
            {
                _model = model;
                _firstReading = firstReading;
                IsEnabled = true;
            }

            public int TestPoint { get; set; }

            public bool IsEnabled
            {
                get
                {
                    // The point's own flag is ANDed with the parent's IsReadingEnabled.
                    return _isEnabled && _model.IsReadingEnabled;
                }
                set
                {
                    _isEnabled = value;
                }
            }

            /// <summary>
            /// Once set, this item shows no further range warnings; nothing in this class clears
            /// it.
            /// </summary>
            public bool Warned { get; set; }

            /// <summary>
            /// Warns at most once but returns true, so the value is accepted either way. Under tare
            /// it warns beyond 100 readabilities, so readability 0.01 warns outside ±1.0. Without
            /// tare it warns when the value is more than 5% off the CMV, so a CMV of 200 warns
            /// outside 190 to 210.
            /// </summary>
            protected override bool ShouldUpdateReading(double value)
            {
                if (!Warned && _model.UseTare && Math.Abs(value) > 100 * Readability)
                {
                    ScreenEventManager.RaiseMessage(Translations["ReadingWithin100d"]);
                    Warned = true;
                }
                else if (!Warned && !_model.UseTare && Math.Abs(_model.Cmv - value) > _model.Cmv * 0.05)
                {
                    ScreenEventManager.RaiseMessage(Translations["ReadingWithin5Percent"]);
                    Warned = true;
                }

                return true;
            }

            protected override void ReadingUpdated(double load, double tare = 0)
            {
                // The tare argument is replaced with the CMV under tare and with 0 otherwise.
                base.ReadingUpdated(load, _model.UseTare ? _model.Cmv : 0);
                if (!_model.ResettingReadings)
                {
                    _model.ValuesEntered = true;
                    // The first point is the reference for all others, so a change to it refreshes
                    // every deviation and not just its own.
                    if (_firstReading == null)
                    {
                        _model.RefreshDeviations();
                    }
                }

                RefreshDeviation();
            }

            /// <summary>
            /// Also refreshes the parent's maximum deviation and result.
            /// </summary>
            public virtual void RefreshDeviation()
            {
                RaisePropertyChanged(() => Deviation);
                RaisePropertyChanged(() => DeviationResult);

                _model.RefreshMaximumDeviation();
            }

            /// <summary>
            /// Point 1 has no deviation. Under tare each point's reading is itself the deviation;
            /// otherwise the first point is subtracted, so 100.0 and 100.3 give 0.3.
            /// </summary>
            public double? Deviation
            {
                get
                {
                    if (TestPoint != 1)
                    {
                        return _model.UseTare ? Reading : Reading - _firstReading.Reading;
                    }

                    return null;
                }
            }

            public double AbsDeviation => Math.Abs(Deviation ?? 0);

            /// <summary>
            /// Compares the absolute deviation with the parent's tolerance, null counting as 0;
            /// point 1 has deviation 0, so with tolerance 0.5 it passes.
            /// </summary>
            public IndicationResult DeviationResult
            {
                get
                {
                    int nCompare = Tolerance.GetValueOrDefault(0).AlmostCompare(AbsDeviation);

                    if (nCompare < 0)
                        return IndicationResult.Fail;

                    if (nCompare == 0)
                        return IndicationResult.Warning;

                    return IndicationResult.Pass;
                }
            }

            public double? Tolerance
            {
                get
                {
                    return _model.Tolerance;
                }
            }

            public string UnitOfMeasure
            {
                get
                {
                    return _model.UnitOfMeasure;
                }
            }

            /// <summary>
            /// Customer and manufacturer points also store DeviationResult; process, verification
            /// and other tolerances use the plain point. Both values use the item's FormatString,
            /// and the deviation format is set only when a deviation exists, which skips point 1.
            /// </summary>
            protected virtual EccentricityReadingPoint GetReadingPoint()
            {
                EccentricityReadingPoint point;

                if (TestViewModel.StoredTestLoad != null && TestViewModel.StoredTestLoad.AssociatedTolerance == ToleranceType.Customer)
                {
                    point = new CustomerEccentricityReadingPoint();
                    (point as CustomerEccentricityReadingPoint).ToleranceResult = DeviationResult;
                }
                else if (TestViewModel.StoredTestLoad != null && TestViewModel.StoredTestLoad.AssociatedTolerance == ToleranceType.Manufacturer)
                {
                    point = new ManufacturerEccentricityReadingPoint();
                    (point as ManufacturerEccentricityReadingPoint).ToleranceResult = DeviationResult;
                }
                else
                {
                    point = new EccentricityReadingPoint();
                }

                point.Value = Reading;
                point.Deviation = Deviation;
                point.Value.Format = FormatString;

                if (point.Deviation != null)
                {
                    point.Deviation.Format = FormatString;
                }

                return point;
            }

            /// <summary>
            /// Finds or adds the reading for this test point and replaces only the slot for the
            /// current run with a newly built point.
            /// </summary>
            public void Save(EccentricityTest eccentricityTest)
            {
                var readings = eccentricityTest.Readings;

                var reading = readings.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (reading == null)
                {
                    reading = new EccentricityReading() { TestPoint = TestPoint };
                    readings.Add(reading);
                }

                EccentricityReadingPoint point = GetReadingPoint();

                if (TestViewModel.BaseViewModel.StoredOption == Options.AsFound)
                {
                    reading.AsFound = point;
                }
                else
                {
                    reading.AsLeft = point;
                }
            }

            /// <summary>
            /// A missing reading leaves the current value unchanged; otherwise the slot for the
            /// current run is restored.
            /// </summary>
            public virtual void Restore(EccentricityTest eccentricityTest)
            {
                var reading = eccentricityTest.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (reading == null)
                {
                    return;
                }

                RestoreReadingPoint(TestViewModel.BaseViewModel.StoredOption == Options.AsFound ? reading.AsFound : reading.AsLeft);
            }

            protected virtual void RestoreReadingPoint(EccentricityReadingPoint point)
            {
                // Assigning Reading goes through the base reading logic like a typed value;
                // Restore clears ValuesEntered afterwards.
                Reading = point.Value;
            }

            /// <summary>
            /// Lets the view re-query IsEnabled after the parent's editing state changes.
            /// </summary>
            public void UpdateEnabled()
            {
                RaisePropertyChanged(() => IsEnabled);
            }
        }
    }
}
