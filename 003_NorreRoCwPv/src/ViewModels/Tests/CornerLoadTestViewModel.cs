/*
 * Runs one corner load test in a certificate. It holds a test load, a tolerance derived from that
 * load, and five readings whose deviation from the load is graded against the tolerance. The
 * TestLoad object passed in is shared with every ReadingItem, so changing the load recomputes the
 * tolerance and rebuilds the readings, each preset to the new load. Each reading reports its
 * changes back to this model, which re-raises ReadingsResult and refreshes the warning message.
 * Save inserts or updates the test whose Order equals Position, and each of its readings by test
 * point; Restore reads them back.
 */
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.CwPv.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;

namespace NorreRo.CwPv.ViewModels.Tests
{
    public class CornerLoadTestViewModel : CwPvBaseTestViewModel
    {
        private readonly TestLoad _testLoad;
        private IVerificationTolerancesProcess _toleranceProcess;
        private double? _tolerance;
        private string _unitOfMeasure;
        private bool _testLoadEnabled;
        private double? _minimum;
        private double? _maximum;
        private double _readability;
        private string _formatString;
        private string _platterImageUri;
        private int _currentReading;

        /// <summary>
        /// Setting Readability already runs TestLoadUpdated while Readings is still empty. The
        /// TestLoad assignment then recomputes the tolerance and creates the five readings. Moving
        /// CurrentReading from 0 to 1 selects the first platter image.
        /// </summary>
        public CornerLoadTestViewModel(BaseTestRunViewModel<ICwPvCertificate> baseViewModel, int position, TestLoad testLoad) : base(baseViewModel, position)
        {
            this.Readings = new ObservableCollection<ReadingItem>();
            _unitOfMeasure = baseViewModel.CurrentCertificate.Device.UnitOfMeasure;
            _testLoad = testLoad;
            _testLoadEnabled = BaseViewModel.StoredOption != Options.Failure;
            Readability = testLoad.Readability;
            Minimum = _testLoad.Min;
            Maximum = _testLoad.Max;
            TestLoad = _testLoad.Load.GetValueOrDefault();
            TestLoadEnabled = !testLoad.IsLocked;
            CurrentReading = 1;
            AddInfo("ResultMessage");
        }


        public double TestLoad
        {
            get { return _testLoad.Load.GetValueOrDefault(); }
            // The tolerance is recomputed before ResetReadings. The rebuilt readings start at the
            // new load, so every deviation starts at zero and any readings already entered are
            // discarded.
            set
            {
                _testLoad.Load = value;
                RaisePropertyChanged(() => TestLoad);
                TestLoadUpdated();
                ResetReadings();
            }
        }

        /// <summary>
        /// Replaces any tolerance edited by the user with the value derived from the device
        /// readability at the current load, then sets existing readings back to the load and
        /// re-grades them.
        /// </summary>
        protected virtual void TestLoadUpdated()
        {
            _tolerance = GetTolerance();

            RaisePropertyChanged(() => Tolerance);
            RaisePropertyChanged(() => ToleranceReadability);
            RaisePropertyChanged(() => ToleranceFormatString);

            RefreshReadingItems(true);

            ResetFocusCommand?.Execute(null);
        }

        /// <summary>
        /// With testLoad true, each reading is first set back to the load; otherwise only its
        /// deviation and grade are re-raised.
        /// </summary>
        void RefreshReadingItems(bool testLoad = false)
        {
            foreach (var item in Readings)
            {
                if (testLoad)
                    item.TestLoadUpdated();

                item.RefreshDeviation();
            }
        }

        /// <summary>
        /// Resolved from Proxy on first use and cached in the field for later calls.
        /// </summary>
        private IVerificationTolerancesProcess ToleranceProcess => _toleranceProcess ?? (_toleranceProcess = Proxy.Current.Get<IVerificationTolerancesProcess>());

        private double? GetTolerance()
        {
            var readability = CurrentCertificate.Device.GetReadability(TestLoad);
            // tare is the load counted in readability steps, e.g. 500 / 0.1 = 5000. A zero
            // readability gives 0 instead of dividing by zero.
            var tare = readability == 0 ? 0 : TestLoad / CurrentCertificate.Device.GetReadability(TestLoad);


            // The multiplier is scaled by readability and rounded to the tolerance format. For
            // example, a multiplier of 1.5 with readability 0.1 gives 0.15, rounded to two
            // decimals because ToleranceReadability is 0.01.
            return (ToleranceProcess.GetMultiplier(tare, CurrentCertificate.DefaultDeviceClass, CurrentCertificate.SpecificationSource.Value, CurrentCertificate.ToleranceDivision.Value) * readability).RoundToNearest(ToleranceFormatString);
        }

        public double? Tolerance
        {
            get { return _tolerance; }
            // An almost-equal value is ignored without notification. The first real change asks
            // for confirmation, and the value is applied only if the callback has already set
            // ToleranceUpdated when the check below runs. Otherwise the old value stays, and the
            // notification below makes the bound field show it again.
            set
            {
                // Allow some rounding tolerance
                if (_tolerance.AlmostEqual(value))
                    return;

                if (!ToleranceUpdated)
                {
                    ScreenEventManager.RaiseVerifyChange(Translations["TolerancesUpdated"], () => {
                        ToleranceUpdated = true;
                    });
                }

                if (ToleranceUpdated)
                {
                    _tolerance = value;
                    // Marks the certificate's static tolerances as edited by hand, so that this
                    // differs from the derived value.
                    CurrentCertificate.StaticTolerancesUpdated = true;
                    RefreshReadingItems();
                }


                RaisePropertyChanged(() => Tolerance);
            }
        }

        /// <summary>
        /// Nothing in this class resets it, so once it is confirmed, later tolerance edits skip the
        /// prompt.
        /// </summary>
        private bool ToleranceUpdated { get; set; }


        public string UnitOfMeasure
        {

            get { return _unitOfMeasure; }
            set
            {
                _unitOfMeasure = value;
                RaisePropertyChanged(() => UnitOfMeasure);
            }
        }

        public bool TestLoadEnabled
        {
            // The stored flag alone is not enough; editing must also be enabled in the base view
            // model.
            get { return _testLoadEnabled && IsEditingEnabled; }
            set
            {
                _testLoadEnabled = value;
                RaisePropertyChanged(() => TestLoadEnabled);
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

        public double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaisePropertyChanged(() => Readability);
                // A new readability changes the display format and re-runs TestLoadUpdated, which
                // sets the readings back to the load.
                FormatString = Readability.GetFormatString();

                TestLoadUpdated();
            }
        }

        /// <summary>
        /// One tenth of the device readability at the current load, e.g. 0.1 gives 0.01. It fixes
        /// the rounding and format of Tolerance.
        /// </summary>
        public double ToleranceReadability => CurrentCertificate.Device.GetReadability(TestLoad) * 0.1;

        public string FormatString
        {
            get { return _formatString; }
            set
            {
                _formatString = value;
                RaisePropertyChanged(() => FormatString);
            }
        }

        public string ToleranceFormatString => ToleranceReadability.GetFormatString();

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
        /// Readings 3 and 5 swap images, so the third reading shows Reading5.png and the fifth
        /// shows Reading3.png; the other readings use their own number.
        /// </summary>
        public void UpdatePlatterImage()
        {
            var image = 0;
            switch (CurrentReading)
            {
                case 3:
                    image = 5;
                    break;
                case 5:
                    image = 3;
                    break;
                default:
                    image = CurrentReading;
                    break;
            }

            PlatterImageUri = String.Format("/{0};component/Resources/Images/{1}/Reading{2}.png", "NorreRo.Core", "Rectangle", image);
        }


        public int CurrentReading
        {
            get { return _currentReading; }
            // The image is rebuilt only on an actual change, and no change notification is raised
            // for CurrentReading itself.
            set
            {
                var oldReading = _currentReading;
                _currentReading = value;
                if (oldReading != _currentReading)
                    UpdatePlatterImage();
            }
        }





        public ObservableCollection<ReadingItem> Readings { get; set; }

        /// <summary>
        /// The readings are exposed as children so that each one takes part in validation.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => Readings.ToList<BaseValidatingViewModel>();


        public override void Save()
        {
            // Tests are matched by Order, so each position has at most one entry here.
            var test = CurrentCertificate.CornerLoad.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
            {
                test = GetInitializedCornerLoadTest();
                CurrentCertificate.CornerLoad.Tests.Add(test);
            }

            StoreTestValues(test);


            // A single value is kept on the certificate, so each save overwrites it.
            CurrentCertificate.StaticTestReadability = Readability;

            // Stored readings are cleared only when there are fewer items now, so no stale test
            // points survive. Otherwise each item updates its own point in place.
            if (Readings.Count < test.Readings.Count)
                test.Readings.Clear();

            foreach (var item in Readings)
            {
                item.Save(test);
            }
        }



        /// <summary>
        /// The load and readings stored in the certificate (a resumed one's) are shown again, so
        /// that the next save keeps them; the load goes first, as setting it resets the readings.
        /// </summary>
        public override void Restore()
        {
            base.Restore();
            var test = CurrentCertificate.CornerLoad.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
                return;

            TestLoad = test.TestLoad;
            foreach (var item in Readings)
            {
                // Readings are matched by test point. An item with no stored point keeps the load
                // value set by ResetReadings.
                var reading = test.Readings.FirstOrDefault(x => x.TestPoint == item.TestPoint);
                if (reading != null)
                    item.Reading = reading.Value;
            }
        }

        /// <summary>
        /// Overridable so that derived tests can create a more specific test record.
        /// </summary>
        public virtual CornerLoadTest GetInitializedCornerLoadTest()
        {
            return new CornerLoadTest();
        }

        /// <summary>
        /// Result is read from ReadingsResult, which also refreshes the warning message as a side
        /// effect. Load and tolerance carry the formats from Readability and ToleranceReadability.
        /// </summary>
        public virtual void StoreTestValues(CornerLoadTest test)
        {
            test.Order = Position;
            test.Result = ReadingsResult;
            test.TestLoad = TestLoad;
            test.TestLoad.Format = FormatString;
            test.Tolerance = Tolerance;
            test.Tolerance.Format = ToleranceFormatString;
        }


        /// <summary>
        /// Always builds exactly five points, numbered 1 to 5, each with the load's limits and a
        /// reading preset to the load.
        /// </summary>
        public void ResetReadings()
        {
            Readings.Clear();

            for (int i = 0; i < 5; i++)
            {
                var item = GetReading(_testLoad);
                // The item is added before it is configured, so setting Reading below already
                // triggers its deviation refresh and this model's result notification.
                Readings.Add(item);

                item.TestPoint = i + 1;
                item.UnitOfMeasure = _unitOfMeasure;
                item.Min = _testLoad.Min;
                item.Max = _testLoad.Max;
                item.Reading = _testLoad.Load.GetValueOrDefault();
            }
        }


        private void UpdateDeviationResult()
        {
            RaisePropertyChanged(() => ReadingsResult);
        }

        /// <summary>
        /// The getter re-adds the warning message on every read. Any Fail gives Fail; a Warning
        /// alone still passes but shows the message. An empty Readings list gives Pass.
        /// </summary>
        public IndicationResult ReadingsResult
        {
            get
            {
                RemoveMessage("WarningMessage");
                if (Readings.Any(x => x.DeviationResult == IndicationResult.Warning))
                    AddWarning("WarningMessage");

                if (!Readings.All(reading => reading.DeviationResult != IndicationResult.Fail))
                    return IndicationResult.Fail;

                return IndicationResult.Pass;

            }
        }



        /// <summary>
        /// Overridable factory, used by ResetReadings for every point.
        /// </summary>
        protected virtual ReadingItem GetReading(TestLoad load)
        {
            return new ReadingItem(this, load);
        }

        /// <summary>
        /// One of the five corner points. It shares the parent's TestLoad object and grades its
        /// deviation against the parent's tolerance.
        /// </summary>
        public class ReadingItem : CwPvWeighingReadingViewModel<CornerLoadTestViewModel>
        {
            private readonly TestLoad _load;
            private readonly CornerLoadTestViewModel _model;
            private double _testLoadReadability;
            private string _testLoadFormatString;
            private bool _showTestResult;
            private bool _displayResult;

            public ReadingItem(CornerLoadTestViewModel model, TestLoad load) : base(model)
            {
                _model = model;
                _load = load;
            }

            public bool IsEnabled => TestViewModel.IsReadingEnabled;

            public int TestPoint { get; set; }

            /// <summary>
            /// Read live from the shared load, so it follows every change made in the parent.
            /// </summary>
            public double TestLoad => _load.Load.GetValueOrDefault();

            public virtual void TestLoadUpdated()
            {
                // The reading is set back to the load, which makes the deviation zero.
                Reading = TestLoad;
                RefreshDeviation();
            }

            public double TestLoadReadability
            {
                get { return _testLoadReadability; }
                set
                {
                    _testLoadReadability = value;
                    RaisePropertyChanged(() => TestLoadReadability);
                    TestLoadFormatString = TestLoadReadability.GetFormatString();
                }
            }

            public string TestLoadFormatString
            {
                get { return _testLoadFormatString; }
                set
                {
                    _testLoadFormatString = value;
                    RaisePropertyChanged(() => TestLoadFormatString);
                }
            }

            public double? Min { get; set; }

            public double? Max { get; set; }

            /// <summary>
            /// The allowed entry range is from minus Max to twice Max, e.g. Max 600 gives −600 to
            /// 1200. Both bounds are null when Max is null.
            /// </summary>
            public double? ReadingMin => Max * -1;

            public double? ReadingMax => Max * 2;

            public bool Warned { get; set; } = false;

            protected override void ReadingUpdated(double load)
            {
                base.ReadingUpdated(load);

                RefreshDeviation();
            }

            protected override void ResetReadability()
            {
                // Readability always comes from the parent test, not from the reading itself.
                Readability = _model.Readability;
            }



            public virtual void RefreshDeviation()
            {
                RaisePropertyChanged(() => Deviation);
                RaisePropertyChanged(() => DeviationResult);
                RaisePropertyChanged(() => AbsDeviation);

                // Lets the parent raise ReadingsResult again after any reading changes.
                _model.UpdateDeviationResult();
            }

            public virtual double Deviation => Reading - TestLoad;

            public double AbsDeviation => Math.Abs(Deviation);

            public string UnitOfMeasure { get; set; }

            public IndicationResult DeviationResult
            {
                get
                {
                    // A null tolerance counts as 0. The result is negative when the tolerance is
                    // below the absolute deviation, and 0 when the two are equal within rounding.
                    // For example, tolerance 0.2 with deviation 0.3 fails, and with 0.2 it warns.
                    var result = _model.Tolerance.GetValueOrDefault().AlmostCompare(AbsDeviation);
                    if (result < 0)
                        return IndicationResult.Fail;

                    if (result == 0)
                        return IndicationResult.Warning;

                    return IndicationResult.Pass;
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

            public bool DisplayResult
            {
                get { return _displayResult; }
                set
                {
                    _displayResult = value;

                    RaisePropertyChanged(() => DisplayResult);
                }
            }




            protected CornerLoadReading GetInitializedReading()
            {
                return new CornerLoadReading();
            }



            /// <summary>
            /// The value and the deviation are both stored with the item's FormatString.
            /// </summary>
            protected virtual void StoreReadingValues(CornerLoadReading reading)
            {
                reading.TestPoint = TestPoint;
                reading.Value = Reading;
                reading.Deviation = Deviation;
                reading.Value.Format = FormatString;
                reading.Deviation.Format = FormatString;
                reading.Result = DeviationResult;
            }


            /// <summary>
            /// Updates the stored reading with the same test point, or adds a new one if none
            /// exists.
            /// </summary>
            public virtual void Save(CornerLoadTest test)
            {
                var reading = test.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (reading == null)
                {
                    reading = GetInitializedReading();
                    test.Readings.Add(reading);
                }
                StoreReadingValues(reading);
            }


        }

    }
}
