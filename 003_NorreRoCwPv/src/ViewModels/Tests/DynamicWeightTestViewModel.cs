/*
 * Edits one dynamic weighing test run of a certificate, identified by Position. Each test load
 * gets one ReadingItem, which holds nominal weight, mean value, standard deviation, product and
 * speed, and grades them against tolerances. The constructor picks a speed unit from whether the
 * device unit is imperial and builds readings from the first numberOfReadings loads;
 * NumberOfReadings later grows or trims that list. Each reading computes its deviation tolerance
 * and mean value tolerance when its nominal weight is set, and each change to its values re-raises
 * its own results and the run's combined ReadingsResult. Save writes the run into
 * CurrentCertificate.DynamicWeight.Tests, matching the run by Order and its readings by TestPoint,
 * and Restore reads them back the same way; two flags shared by all readings make manual tolerance
 * edits ask for confirmation once per run.
 */
using NorreRo.CwPv.Calculations;
using NorreRo.CwPv.Models;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common;

namespace NorreRo.CwPv.ViewModels.Tests
{
    public class DynamicWeightTestViewModel : CwPvBaseTestViewModel
    {
        private readonly string _unitOfMeasure;

        private IDynamicWeightCalculations _calculations;
        /// <summary>
        /// Resolved from Proxy.Current on first access and cached in the field afterwards; TechInfo
        /// below follows the same pattern.
        /// </summary>
        public IDynamicWeightCalculations Calculations => _calculations ??
                                                          (_calculations =
                                                              Proxy.Current.Get<IDynamicWeightCalculations>());

        /// <summary>
        /// Fixed accuracy class and specification passed to the verification tolerance process when
        /// each reading computes its mean value tolerance in GetMVTolerance.
        /// </summary>
        private static readonly string MVToleranceClass = "XIII";
        private static readonly string MVToleranceSpecificationClass = "R51";

        private ITechnicianInfo _techInfo;
        public ITechnicianInfo TechInfo => _techInfo ?? (_techInfo = Proxy.Current.Get<ITechnicianInfo>());

        /// <summary>
        /// Factory method to create a DynamicWeightTest for being stored on the model in DynamicWeightTestViewModel.Save()
        /// </summary>
        public virtual DynamicWeightTest GetInitializedDynamicWeightTest()
        {
            return new DynamicWeightTest();
        }

        /// <summary>
        /// Takes the values for the test run from the viewmodel and stores them in the DynamicWeightTest model
        /// </summary>
        public virtual void StoreTestValues(DynamicWeightTest test)
        {
            // Order is the key that Save and Restore use to find this run among the certificate's
            // stored tests.
            test.Order = Position;
            test.Result = ReadingsResult;
            test.SpeedUnitOfMeasure = SpeedUnitOfMeasure;
        }

        private double _readability;
        public double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                // Pushes the new value into every existing reading, resetting its Readability and
                // DeviceReadability and so its format strings; ToList supplies the List needed for
                // ForEach. During construction the list is still empty, so nothing happens then.
                Readings.ToList().ForEach(x => x.ResetReadingReadability());
            }
        }

        public override List<BaseValidatingViewModel> Children => Readings.ToList<BaseValidatingViewModel>();

        public override void Save()
        {
            // Only the first stored test whose Order equals Position is updated; if none exists,
            // one is created through the overridable factory and added before values are stored
            // into it.
            var test = CurrentCertificate.DynamicWeight.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
            {
                test = GetInitializedDynamicWeightTest();
                CurrentCertificate.DynamicWeight.Tests.Add(test);
            }

            StoreTestValues(test);

            // Remove extra readings if we had previously populated them
            if (Readings.Count < test.Readings.Count)
            {
                // Clearing every stored reading, not only the surplus, works because each item's
                // Save below re-adds a reading when none matches its TestPoint. Example: five
                // stored and three shown leaves three stored, TestPoints 1 to 3; with equal or
                // more items, stored readings are updated in place and new ones appended.
                test.Readings.Clear();
            }

            foreach (var reading in Readings)
            {
                reading.Save(test);
            }
        }

        /// <summary>
        /// The rows stored in the certificate (a resumed one's) are shown again, so that the next
        /// save keeps them; a row's nominal weight goes first, as setting it resets its mean value.
        /// </summary>
        public override void Restore()
        {
            base.Restore();
            var test = CurrentCertificate.DynamicWeight.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null || test.Readings.Count == 0)
                return;

            // The saved unit is the display text, so it is matched against the dictionary values;
            // text that matches no entry leaves the unit chosen by the constructor.
            if (SpeedUnitOfMeasures.Any(x => x.Value == test.SpeedUnitOfMeasure))
                SelectedSpeedUnitOfMeasure = SpeedUnitOfMeasures.First(x => x.Value == test.SpeedUnitOfMeasure);
            // The setter runs UpdateReadings, which creates items for loads beyond those already
            // shown or removes extra ones, giving one item per stored reading as long as enough
            // loads exist.
            NumberOfReadings = test.Readings.Count;
            foreach (var item in Readings)
            {
                // Stored readings are matched by TestPoint, not by position; an item without a
                // stored counterpart keeps the values taken from its load.
                var reading = test.Readings.FirstOrDefault(x => x.TestPoint == item.TestPoint);
                if (reading == null)
                    continue;
                item.NominalWeight = reading.NominalWeight;
                // This also recomputes the row's mean value tolerance and re-checks the
                // under-nominal warning across all rows; neither tolerance is read back from the
                // stored reading, both are computed anew.
                item.MeanValue = reading.MeanValue;
                item.Deviation = reading.StandardDeviation;
                item.Product = reading.Product;
                item.ProductNumber = reading.ProductNumber;
                item.Speed = reading.Speed;
                // Converted to double and then truncated toward zero by the int cast, so 12.7
                // becomes 12.
                item.NumberOfWeighings = (int)(double)reading.NumberOfWeighings;
            }
        }

        public ObservableDictionary<LengthUnit, string> SpeedUnitOfMeasures { get; set; }

        private KeyValuePair<LengthUnit, string> _selectedSpeedUnitOfMeasure;

        public KeyValuePair<LengthUnit, string> SelectedSpeedUnitOfMeasure
        {
            get { return _selectedSpeedUnitOfMeasure; }
            set
            {
                _selectedSpeedUnitOfMeasure = value;
                RaisePropertyChanged(() => SelectedSpeedUnitOfMeasure);
                RaisePropertyChanged(()=> SpeedUnitOfMeasure);
            }
        }

        /// <summary>
        /// The display text of the selected entry; this string is what gets saved with the test and
        /// matched again in Restore.
        /// </summary>
        public string SpeedUnitOfMeasure => SelectedSpeedUnitOfMeasure.Value;

        public ObservableCollection<ReadingItem> Readings { get; set; }

        public virtual double MaximumDeviation
        {
            get
            {
                // Largest absolute standard deviation across readings: deviations -0.3 and 0.2
                // give 0.3. A null or empty list gives 0.
                return Readings == null || Readings.Count == 0
                    ? 0
                    : Readings.Max(x => Math.Abs(x.Deviation));
            }
        }

        /// <summary>
        /// Once the user confirms a manual tolerance change, this flag stays set for the whole run,
        /// so later edits on any reading apply without asking again; MeanToleranceUpdated does the
        /// same for mean value tolerances.
        /// </summary>
        private bool ToleranceUpdated { get; set; }

        private bool MeanToleranceUpdated { get; set; }

        /// <summary>
        /// Loads that supply each reading's defaults by position: index i feeds TestPoint i + 1.
        /// </summary>
        private IList<DynamicWeightTestLoad> _loads { get; set; }

        private int _numberOfReadings;

        /// <summary>
        /// The number of readings that are allowable (based on the Test model)
        /// This is the number of versions to show.  It does not include the certificate nominal loads.
        /// </summary>
        public int NumberOfReadings
        {
            get { return _numberOfReadings; }

            set
            {
                _numberOfReadings = value;
                // The Readings list is adjusted first and only then is ReadingsResult re-raised,
                // so the result reflects the new set of rows.
                UpdateReadings();
                UpdateResult();
            }
        }
        public List<int> ReadingNumbers { get; set; }

        private double _mvTolerance;
        public double MVTolerance
        {
            get { return _mvTolerance; }

            set
            {
                _mvTolerance = value;

                RaisePropertyChanged(() => MVTolerance);
            }
        }

        public DynamicWeightTestViewModel(
            BaseTestRunViewModel<ICwPvCertificate> baseViewModel,
            int position,
            int numberOfReadings,
            IList<DynamicWeightTestLoad> loads)
            : base(baseViewModel, position)
        {
            // Assigned before NumberOfReadings is set below, because that setter builds readings
            // from _loads; Readings likewise exists before the Readability setter iterates it.
            _loads = loads;
            Readings = new ObservableCollection<ReadingItem>();
            _unitOfMeasure = baseViewModel.CurrentCertificate.Device.UnitOfMeasure;
            // Readability at zero load, used as the run-wide default for every reading.
            Readability = CurrentCertificate.Device.GetReadability(0d);

            var conversion = Proxy.Current.Factory.CreateProxy<IWeightUnitConversion>();
            conversion.Call(x => x.IsImperial(_unitOfMeasure));

            SpeedUnitOfMeasures = new ObservableDictionary<LengthUnit, string>
            {
                {LengthUnit.MiliMeter, $"{LengthUnit.MiliMeter.GetStringValue()}/min"},
                {LengthUnit.Inch, $"{LengthUnit.Inch.GetStringValue()}/min"}
            };
            // Inch per minute is chosen when the device unit converts as imperial, otherwise
            // millimetre per minute; both keys are in the dictionary, so a match is always found.
            SelectedSpeedUnitOfMeasure =
                SpeedUnitOfMeasures.FirstOrDefault(
                    x => x.Key == (conversion.Call(y => y.IsImperial(_unitOfMeasure)) ? LengthUnit.Inch : LengthUnit.MiliMeter));

            //default number of readings to the dev's test config
            ReadingNumbers = new List<int>();
            // Offers counts from 1 through _loads.Count, one per load.
            for (int i = 0; i < _loads.Count; i++)
            {
                ReadingNumbers.Add(i + 1);
            }

            NumberOfReadings = numberOfReadings;

            UpdateReadings();
        }

        protected virtual ReadingItem GetReading(DynamicWeightTestLoad load)
        {
            // Overridable factory; the new item is attached to this parent before being returned,
            // and UpdateReadings fills in its values afterwards.
            var reading = new ReadingItem(this, load);
            reading.AttachToParent();
            return reading;
        }

        public void UpdateReadings()
        {
            // _loads must hold at least NumberOfReadings entries, since each new item reads the
            // load at its index. Example: with two items shown and NumberOfReadings 4, loads 2 and
            // 3 become TestPoints 3 and 4, and existing items are left untouched.
            if (Readings.Count < NumberOfReadings)
            {
                for (var i = Readings.Count; i < NumberOfReadings; i++)
                {
                    //if they are going on to a subsequent set of readings, 
                    //use the nominal loads/readings and initialize the new values from the loads
                    var load = _loads[i];
                    // A load without a value starts the reading at 0.
                    var nominalLoad = load.Load ?? 0;

                    var reading = GetReading(load);

                    // Added before its values are set, so the under-nominal check run by the
                    // MeanValue setter, reached through NominalWeight, already includes this item.
                    Readings.Add(reading);
                    reading.TestPoint = i + 1;
                    reading.UnitOfMeasure = _unitOfMeasure;

                    reading.Min = load.Min;
                    reading.Max = load.Max;

                    reading.Readability = Readability;
                    // Setting the nominal weight also syncs DeviceReadability, computes the
                    // deviation tolerance and sets MeanValue to the same nominal, so a new row
                    // starts with zero mean difference.
                    reading.NominalWeight = nominalLoad;
                    reading.Reading = nominalLoad;
                    reading.DeviceReadability = Readability;
                    reading.Product = load.Product;
                    reading.ProductNumber = load.ProductNumber;
                    reading.Speed = load.Speed;
                    reading.NumberOfWeighings = load.NumberOfWeighings;
                }
            }
            else
            {
                //Remove extra calibration points if the number of points has decreased
                Readings.Skip(NumberOfReadings).ToList().ForEach(x => Readings.Remove(x));
            }

            // Runs only when a focus reset command has been set.
            ResetFocusCommand?.Execute(null);
        }

        public void ResetReadings()
        {
            // Discards everything entered and rebuilds every row from its load.
            Readings.Clear();
            UpdateReadings();
        }

        void UpdateResult()
        {
            // Called from each reading's RefreshDeviation so bound views re-read the combined
            // result.
            RaisePropertyChanged(() => ReadingsResult);
        }

        /// <summary>
        /// Warn counts as passing: only a Failed reading fails the run, and an empty list passes.
        /// </summary>
        public IndicationResult ReadingsResult =>
            Readings.All(reading => reading.Result != IndicationResult.Failed)
                ? IndicationResult.Pass
                : IndicationResult.Failed;

        public override bool IsValid => base.IsValid && Readings.All(x => x.IsValid);

        public class ReadingItem : CwPvWeighingReadingViewModel<DynamicWeightTestViewModel>
        {
            private readonly DynamicWeightTestViewModel _model;
            private readonly DynamicWeightTestLoad _load;

            /// <summary>
            /// Left empty; readability reaches this item through ResetReadingReadability and the
            /// values UpdateReadings assigns.
            /// </summary>
            protected override void ResetReadability()
            {
                
            }

            public ReadingItem(DynamicWeightTestViewModel model, DynamicWeightTestLoad load) : base(model)
            {
                _model = model;
                _load = load;
            }

            public bool IsEnabled => TestViewModel.IsReadingEnabled;

            public int TestPoint { get; set; }

            public string Product { get; set; }
            public string ProductNumber { get; set; }
            public double Speed { get; set; }

            private double? _meanValue;
            public double? MeanValue
            {
                get { return _meanValue; }
                set
                {
                    _meanValue = value;
                    // Checks all rows of the parent, not just this one, so the warning stays while
                    // any row's mean is below its nominal; a null mean never counts as below.
                    if (_model.Readings.Any(x => x.MeanValue < x.NominalWeight))
                    {
                        _model.AddWarning("MeanValueWarningMessage");   
                    }
                    else
                    {
                        _model.RemoveMessage("MeanValueWarningMessage");
                    }
                    // Written to the field, bypassing the MeanValueTolerance setter and its
                    // confirmation, so a recomputed tolerance replaces any manual edit each time
                    // the mean value changes.
                    _meanValueTolerance = GetMVTolerance();
                    RefreshDeviation();

                    RaisePropertyChanged(()=> MeanValueTolerance);
                    RaisePropertyChanged(() => MeanValue);
                    RaisePropertyChanged(() => MeanValueResult);
                    RaisePropertyChanged(() => Result);
                }
            }

            private double? _meanValueTolerance;
            public double? MeanValueTolerance
            {
                get { return _meanValueTolerance; }

                set
                {
                    // The first manual edit in a run asks for confirmation, and the callback sets
                    // the flag shared by all rows.
                    if (!_model.MeanToleranceUpdated)
                    {
                        ScreenEventManager.RaiseVerifyChange(Translations["MeanTolerancesUpdated"],
                            () =>
                            {
                                _model.MeanToleranceUpdated = true;
                            });
                    }

                    // The value is stored only when the flag is already set at this point;
                    // otherwise the field keeps its old value and the notification below makes
                    // bindings read that old value. A stored edit also marks the certificate.
                    if (_model.MeanToleranceUpdated)
                    {
                        _meanValueTolerance = value;
                        base.CurrentCertificate.DynamicMeanToleranceUpdated = true;
                        RefreshDeviation();
                    }

                    RaisePropertyChanged(() => MeanValueTolerance);
                }
            }

            /// <summary>
            /// Failed if either grading fails, otherwise Pass, so a Warn on either side still gives
            /// Pass.
            /// </summary>
            public IndicationResult Result
                => DeviationResult == IndicationResult.Failed || MeanValueResult == IndicationResult.Failed
                    ? IndicationResult.Failed
                    : IndicationResult.Pass;

            private int _numberOfWeighings;
            public int NumberOfWeighings
            {
                get { return _numberOfWeighings; }
                set
                {
                    _numberOfWeighings = value;
                    RaisePropertyChanged(() => NumberOfWeighings);
                }
            }

            private double _nominalWeight;
            public double NominalWeight
            {
                get { return _nominalWeight; }
                set
                {
                    _nominalWeight = value;

                    RaisePropertyChanged(() => NominalWeight);

                    NominalWeightUpdated();
                }
            }

            protected virtual void NominalWeightUpdated()
            {
                // DeviceReadability goes first because its setter sets DeviationFormatString,
                // which GetTolerance uses for rounding.
                DeviceReadability = TestViewModel.Readability;
                // Field assignment bypasses the Tolerance setter's confirmation, so a new nominal
                // weight always replaces a manually edited tolerance.
                _tolerance = GetTolerance();
                MeanValue = NominalWeight;

                RaisePropertyChanged(() => Tolerance);
                RaisePropertyChanged(() => Deviation);
                RaisePropertyChanged(() => MeanValueResult);

                RefreshDeviation();
            }


            private double _deviceReadability;
            public double DeviceReadability
            {
                get { return _deviceReadability; }
                set
                {
                    _deviceReadability = value;
                    RaisePropertyChanged(() => DeviceReadability);
                    RaisePropertyChanged(() => DeviationReadability);
                    NominalWeightFormatString = DeviceReadability.GetFormatString();
                    DeviationFormatString = DeviationReadability.GetFormatString();
                }
            }

            /// <summary>
            /// One tenth of the device readability: 0.01 gives 0.001, whose format string is used
            /// for deviations and tolerances.
            /// </summary>
            public double DeviationReadability => _deviceReadability * 0.1;

            private string _deviationFormatString;
            public string DeviationFormatString
            {
                get { return _deviationFormatString; }
                set
                {
                    _deviationFormatString = value;
                    RaisePropertyChanged(() => DeviationFormatString);
                }
            }

            private string _nominalWeightFormatString;
            public string NominalWeightFormatString
            {
                get { return _nominalWeightFormatString; }
                set
                {
                    _nominalWeightFormatString = value;
                    RaisePropertyChanged(()=> NominalWeightFormatString);
                }
            }

            private IStandardDeviationTolerancesProcess _toleranceProcess;
            private IStandardDeviationTolerancesProcess ToleranceProcess
            {
                get
                {
                    return _toleranceProcess ?? (_toleranceProcess = Proxy.Current.Get<IStandardDeviationTolerancesProcess>());
                }
            }

            private IVerificationTolerancesProcess _verificationToleranceProcess;
            private IVerificationTolerancesProcess VerificationToleranceProcess
            {
                get
                {
                    return _verificationToleranceProcess ?? (_verificationToleranceProcess = Proxy.Current.Get<IVerificationTolerancesProcess>());
                }
            }

            /// <summary>
            /// Based on the base class Readability rather than DeviceReadability; it only picks the
            /// rounding format for the mean value tolerance.
            /// </summary>
            public double ReadabilityDividedByTen => Readability / 10;

            public double? GetMVTolerance()
            {
                // Verification interval at this nominal weight; a zero interval gives zero
                // intervals instead of a division by zero.
                var deviceVerification = CurrentCertificate.Device.GetVerification(NominalWeight);
                var numberOfVSIntervals = deviceVerification == 0
                    ? 0
                    : NominalWeight / CurrentCertificate.Device.GetVerification(NominalWeight);
                // The multiplier for that interval count, class and specification is scaled by the
                // interval. Example: nominal 500 and interval 1 give 500 intervals, and a
                // multiplier of 1.5 would give 1.5 before rounding. ToleranceDivision must have a
                // value, as .Value on an empty nullable throws.
                return
                    (VerificationToleranceProcess.GetMultiplier(
                        numberOfVSIntervals, MVToleranceClass, MVToleranceSpecificationClass,
                        CurrentCertificate.ToleranceDivision.Value)
                    * deviceVerification).RoundToNearest(ReadabilityDividedByTen.GetFormatString());

            }

            private double? _tolerance;
            private double? GetTolerance()
            {
                // Stays 0 when the tolerance process returns no entry, so such a row is graded
                // against a zero tolerance.
                double deviation = 0;
                if (CurrentCertificate.SpecificationSource == Specification.EN45501)
                {
                    // EN45501 tolerances are counted in readability intervals and scaled back by
                    // the readability at this weight. Example: nominal 200 and readability 0.1
                    // give 2000 intervals, and a multiplier of 2 gives 0.2.
                    var deviceReadability = CurrentCertificate.Device.GetReadability(NominalWeight);
                    var numberOfVSIntervals = deviceReadability == 0
                        ? 0
                        : NominalWeight / CurrentCertificate.Device.GetReadability(NominalWeight);
                    var deviationTolerance =
                        ToleranceProcess.GetMaxDeviation(numberOfVSIntervals, CurrentCertificate.DefaultDeviceClass,
                            CurrentCertificate.SpecificationSource.Value);

                    if (deviationTolerance != null)
                    {
                        // Item1 applies to SingleWithoutClassification and Item2 to every other
                        // division, including a null one.
                        deviation = CurrentCertificate.ToleranceDivision == ToleranceDivision.SingleWithoutClassification
                            ? deviationTolerance.Item1 * deviceReadability
                            : deviationTolerance.Item2 * deviceReadability;
                    }
                }
                else
                {
                    // Other specifications look the tolerance up by load, unit and device class;
                    // Item3 tells whether the values are absolute amounts or percentages.
                    var load = NominalWeight;
                    var deviationTolerance =
                        ToleranceProcess.GetMaxDeviation(load, _model._unitOfMeasure, CurrentCertificate.Device.Class,
                            CurrentCertificate.SpecificationSource.Value);
                    if (deviationTolerance != null)
                    {
                        if (deviationTolerance.Item3)
                        {
                            //Fixed tolerances
                            deviation =
                                CurrentCertificate.ToleranceDivision == ToleranceDivision.SingleWithoutClassification
                                    ? deviationTolerance.Item1
                                    : deviationTolerance.Item2;
                        }
                        else
                        {
                            //percent of load
                            deviation = CurrentCertificate.ToleranceDivision ==
                                        ToleranceDivision.SingleWithoutClassification
                                ? deviationTolerance.Item1 / 100 * NominalWeight
                                : deviationTolerance.Item2 / 100 * NominalWeight;
                        }
                    }
                }
                // Rounded with the format derived from DeviationReadability.
                return deviation.RoundToNearest(DeviationFormatString);
            }

            public double? Min { get; set; }
            public double? Max { get; set; }
            public bool Warned { get; set; }
            protected override void ReadingUpdated(double load)
            {
                // Base handling runs first, then the gradings and the run result are re-raised.
                base.ReadingUpdated(load);
                RefreshDeviation();
            }

            protected virtual void RefreshDeviation()
            {
                // Raises every graded property and finally the parent's ReadingsResult, so a
                // change to mean, deviation or tolerance reaches the run result.
                RaisePropertyChanged(() => MeanValueResult);
                RaisePropertyChanged(() => DeviationResult);
                RaisePropertyChanged(() => Result);
                RaisePropertyChanged(() => AbsDeviation);
                _model.UpdateResult();
            }

            private double _deviation;
            public double Deviation
            {
                get { return _deviation; }
                set
                {
                    _deviation = value;
                    RefreshDeviation();
                }
            }

            public double AbsDeviation => Math.Abs(Deviation);

            public string UnitOfMeasure { get; set; }

            public double AbsMeanDifference
            {
                get
                {
                    if (MeanValue != null)
                    {
                        // Mean 99.8 against nominal 100 gives 0.2; a null mean gives 0.
                        return Math.Abs(MeanValue.Value - NominalWeight);
                    }
                    return 0;
                }
            }

            public IndicationResult MeanValueResult
            {
                get
                {
                    // A missing tolerance counts as 0. AlmostCompare below 0 means the difference
                    // exceeds the tolerance, and a near-equal value grades as InTolerance (Warn) rather
                    // than Failed.
                    var comparer = (MeanValueTolerance ?? 0).AlmostCompare(AbsMeanDifference);
                    if (comparer < 0)
                    {
                        return IndicationResult.Failed;
                    }
                    else if (comparer == 0)
                    {
                        return IndicationResult.Warn;
                    }

                    return IndicationResult.Pass;
                }
            }

            public IndicationResult DeviationResult
            {
                get
                {
                    // Same grading as MeanValueResult, applied to Tolerance and AbsDeviation: with
                    // tolerance 0.5, a deviation of -0.6 has absolute value 0.6 and fails.
                    var comparer = (Tolerance ?? 0).AlmostCompare(AbsDeviation);

                    if (comparer < 0)
                    {
                        return IndicationResult.Failed;
                    }
                    else if (comparer == 0)
                    {
                        return IndicationResult.Warn;
                    }

                    return IndicationResult.Pass;
                }
            }


            public double? Tolerance
            {
                get { return _tolerance; }
                set
                {
                    // Same confirmation pattern as MeanValueTolerance, with its own flag and
                    // certificate marker.
                    if (!_model.ToleranceUpdated)
                    {
                        ScreenEventManager.RaiseVerifyChange(Translations["TolerancesUpdated"],
                            () =>
                            {
                                _model.ToleranceUpdated = true;
                            });
                    }

                    if (_model.ToleranceUpdated)
                    {
                        _tolerance = value;
                        base.CurrentCertificate.DynamicTolerancesUpdated = true;
                        RefreshDeviation();
                    }
                    RaisePropertyChanged(() => Tolerance);
                }
            }

            protected DynamicWeightReading GetInitializedReading()
            {
                return new DynamicWeightReading();
            }

            protected virtual void StoreReadingValues(DynamicWeightReading reading)
            {
                reading.TestPoint = TestPoint;
                reading.Product = Product;
                reading.ProductNumber = ProductNumber;
                reading.Speed = Speed;
                reading.MeanValue = MeanValue;
                // Stored values carry a Format: mean and nominal use the reading's FormatString,
                // while deviation and both tolerances use DeviationFormatString.
                reading.MeanValue.Format = FormatString;
                reading.NominalWeight = NominalWeight;
                reading.NominalWeight.Format = FormatString;
                reading.StandardDeviation = Deviation;
                reading.StandardDeviation.Format = DeviationFormatString;
                reading.Tolerance = Tolerance;
                reading.Tolerance.Format = DeviationFormatString;
                reading.NumberOfWeighings = NumberOfWeighings;
                reading.DeviationResult = DeviationResult;
                reading.MeanValueTolerance = MeanValueTolerance;
                reading.MeanValueTolerance.Format = DeviationFormatString;
                reading.MeanValueResult = MeanValueResult;
                reading.Result = Result;
            }

            public virtual void Save(DynamicWeightTest test)
            {
                // Matched by TestPoint; when rows were removed, the parent's Save clears the list
                // first, so missing readings are created here.
                var reading = test.Readings.FirstOrDefault(x => x.TestPoint == TestPoint);

                if (reading == null)
                {
                    reading = GetInitializedReading();
                    test.Readings.Add(reading);
                }

                StoreReadingValues(reading);
            }

            public void ResetReadingReadability()
            {
                // Both come from the parent's value, and the DeviceReadability setter resets the
                // format strings; tolerances are not recomputed until NominalWeight changes.
                Readability = _model.Readability;
                DeviceReadability = _model.Readability;
            }
        }
    }
}
