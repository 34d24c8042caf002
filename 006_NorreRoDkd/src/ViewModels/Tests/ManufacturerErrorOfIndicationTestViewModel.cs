/*
 * Runs the manufacturer variant of the error-of-indication test. It creates
 * ManufacturerReadingItem rows for the loads, derives linearity and sensitivity deviations from
 * their readings, grades them against tolerances taken from the device settings, and writes the
 * results into the As Found or As Left slots of the stored test. Each linearity reading links to
 * the nearest earlier linearity reading to get a step difference and a running deviation, both
 * measured against means kept on the parent. When a reading's error of indication is refreshed,
 * the parent recomputes those means from the annex readings and only then tells each annex reading
 * to re-raise its derived values, so the items read fresh means.
 */
namespace NorreRo.Dkd.ViewModels.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using NorreRo.Core;
    using NorreRo.Core.ViewModels;
    using NorreRo.Dkd.Models;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;

    using ISFS.WPF.Core.DataModels;
 
    public class ManufacturerErrorOfIndicationTestViewModel : ErrorOfIndicationTestViewModel
    {
        #region Members

        private IWeightUnitConversion _weightConversion;
        private double _manufacturerReadability;
        private string _manufacturerFormatString;
        private double _meanReading;
        private double _meanDifference;

        #endregion
        
        #region Constructor

        public ManufacturerErrorOfIndicationTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position, IList<TestLoad> loads)
            : base(baseViewModel, position, loads)
        {
            // disable second zero
            IsSecondZeroEnabled = false;

            // The absolute method judges each step Difference against the mean difference;
            // otherwise each linearity reading is judged against the mean reading, so only the
            // matching column is shown.
            IsAbsoluteMethod = baseViewModel.CurrentCertificate.Device.LinearitySettings.Absolute;
            ShowDifference = IsAbsoluteMethod;
            ShowMeanReading = !IsAbsoluteMethod;

            ManufacturerLinearityTolerance = baseViewModel.CurrentCertificate.Device.LinearitySettings.Tolerance;
            ManufacturerSensitivityTolerance = baseViewModel.CurrentCertificate.Device.SensitivitySettings.Tolerance;

            // Computes the starting means and readability from whatever annex readings exist now;
            // with none, the fields keep their defaults.
            UpdateMean();
        }

        #endregion

        #region Properties
        
        public IWeightUnitConversion WeightConversion
        {
            // Resolved through Proxy.Current on first access and cached in the field afterwards.
            get { return _weightConversion ?? (_weightConversion = Proxy.Current.Get<IWeightUnitConversion>()); }
        }

        #endregion

        #region Methods

        protected override ReadingItem GetReading(TestLoad load)
        {
            // Every reading in this test is a ManufacturerReadingItem, which the casts in the
            // deviation and mean calculations below rely on.
            var r = new ManufacturerReadingItem(this, load);
            r.AttachToParent();
            return r;
        }

        public override ErrorOfIndicationTest GetInitializedEccentricityTest()
        {
            return new ManufacturerErrorOfIndicationTest();
        }

        /// <summary>
        /// The base values are stored first; the manufacturer fields are added only when the test
        /// is a ManufacturerErrorOfIndicationTest, and are written to As Found only for that
        /// option, with any other option going to As Left.
        /// </summary>
        public override void StoreTestValues(ErrorOfIndicationTest test)
        {
            base.StoreTestValues(test);

            var moeTest = test as ManufacturerErrorOfIndicationTest;
            if (moeTest != null)
            {
                moeTest.IsAbsoluteMethod = IsAbsoluteMethod;

                moeTest.LinearityTolerance = ManufacturerLinearityTolerance;
                moeTest.SensitivityTolerance = ManufacturerSensitivityTolerance;

                // As Found
                if (BaseViewModel.StoredOption == Options.AsFound)
                {
                    // Each value is wrapped with the manufacturer format string, which is derived
                    // from the finest annex readability in UpdateMean.
                    moeTest.AsFoundMeanDifference = new NumberDisplay { Actual = MeanDifference, Format = ManufacturerFormatString };
                    moeTest.AsFoundMeanReading = new NumberDisplay { Actual = MeanReading, Format = ManufacturerFormatString };
                    moeTest.AsFoundLinearityDeviation = new NumberDisplay { Actual = LinearityDeviation, Format = ManufacturerFormatString };
                    moeTest.AsFoundLinearityToleranceResult = LinearityDeviationResult;
                    moeTest.AsFoundSensitivityDeviation = new NumberDisplay { Actual = SensitivityDeviation, Format = ManufacturerFormatString };
                    moeTest.AsFoundSensitivityToleranceResult = SensitivityDeviationResult;
                }

                // As Left
                else
                {
                    moeTest.AsLeftMeanDifference = new NumberDisplay { Actual = MeanDifference, Format = ManufacturerFormatString };
                    moeTest.AsLeftMeanReading = new NumberDisplay { Actual = MeanReading, Format = ManufacturerFormatString };
                    moeTest.AsLeftLinearityDeviation = new NumberDisplay { Actual = LinearityDeviation, Format = ManufacturerFormatString };
                    moeTest.AsLeftLinearityToleranceResult = LinearityDeviationResult;
                    moeTest.AsLeftSensitivityDeviation = new NumberDisplay { Actual = SensitivityDeviation, Format = ManufacturerFormatString };
                    moeTest.AsLeftSensitivityToleranceResult = SensitivityDeviationResult;
                }
            }
        }

        #endregion

        #region Linear Error

        public bool IsAbsoluteMethod { get; set; }

        public double ManufacturerReadability
        {
            get { return _manufacturerReadability; }
            set 
            {
                _manufacturerReadability = value;
                RaisePropertyChanged(() => ManufacturerReadability);
            }
        }

        public string ManufacturerFormatString
        {
            get { return _manufacturerFormatString; }
            set
            {
                _manufacturerFormatString = value;
                RaisePropertyChanged(() => ManufacturerFormatString);
            }
        }

        public double MeanReading
        {
            get { return _meanReading; }
            set
            {
                _meanReading = value;
                RaisePropertyChanged(() => MeanReading);
            }
        }

        public double MeanDifference
        {
            get { return _meanDifference; }
            set
            {
                _meanDifference = value;
                RaisePropertyChanged(() => MeanDifference);
            }
        }

        /// <summary>
        /// As the manufacturer when performing linearity the Error of Indication must be taken here and not using
        /// MPE%. The MPE% uses the marked fsd and if we perform several ranges for various customers (small capacities etc)
        /// the must use the larger column across all ranges that we have set!!
        /// </summary>
        public double LinearityDeviation
        {
            get
            {
                // Largest absolute running Deviation over the linearity readings; for example,
                // deviations 0.01, -0.03 and 0.02 give 0.03.
                return Readings.Select(r => r as ManufacturerReadingItem).Where(x => x.IsLinearity).ToList().Select(x => Math.Abs(x.Deviation.GetValueOrDefault())).Max();
            }
        }

        public double ManufacturerLinearityTolerance { get; set; }

        /// <summary>
        /// A negative AlmostCompare of the tolerance against the deviation gives Fail, an exact or
        /// near match gives Warning, and anything else gives Pass.
        /// </summary>
        public IndicationResult LinearityDeviationResult { get { return ManufacturerLinearityTolerance.AlmostCompare(LinearityDeviation) < 0 ? IndicationResult.Fail : ManufacturerLinearityTolerance.AlmostCompare(LinearityDeviation) == 0 ? IndicationResult.Warning : IndicationResult.Pass; } }
        
        #endregion

        #region Sensitivity Error

        public double SensitivityDeviation
        {
            get
            {
                // Largest absolute gap between reading and conventional mass value over the
                // sensitivity readings; 0 when there are none.
                return Readings.Select(r => r as ManufacturerReadingItem).Where(x => x.IsSensitivity).ToList().Select(x => Math.Abs(x.Reading - x.Cmv)).DefaultIfEmpty().Max();
            }
        }

        public double ManufacturerSensitivityTolerance { get; set; }
        /// <summary>
        /// Graded against the sensitivity tolerance with the same three-way rule as
        /// LinearityDeviationResult.
        /// </summary>
        public IndicationResult SensitivityDeviationResult { get { return ManufacturerSensitivityTolerance.AlmostCompare(SensitivityDeviation) < 0 ? IndicationResult.Fail : ManufacturerSensitivityTolerance.AlmostCompare(SensitivityDeviation) == 0 ? IndicationResult.Warning : IndicationResult.Pass; } }
        #endregion

        #region Calculations

        public void UpdateMean()
        {
           // Only annex readings take part in the means; when there are none, the method changes
           // nothing and raises no notifications.
           var errorOfIndicationTestanex = Readings.Where(x => x.IsAnnex).Cast<ManufacturerReadingItem>().ToList();
            if (errorOfIndicationTestanex.Count > 0)
            {
                // Averages Reading over the annex items with a Tare. DefaultIfEmpty adds one null
                // item when none have a Tare, which the lambda maps to 0, so the mean becomes 0
                // instead of throwing.
                MeanReading = errorOfIndicationTestanex.Where(x => x.Tare != null).DefaultIfEmpty().Average(x => (x == null) ? 0D : x.Reading);

                // Averages the non-null step differences; for example, 50.01 and 49.99 give 50.00.
                // The first linearity point has no Difference and is left out, and an empty set
                // yields 0.
                MeanDifference = errorOfIndicationTestanex.Where(x => x.Difference != null).DefaultIfEmpty().Average(x => (x == null) ? 0D : x.Difference) ?? 0D;

                // The smallest per-item manufacturer readability, one tenth of each reading's
                // readability, sets the precision of the manufacturer format string.
                ManufacturerReadability = errorOfIndicationTestanex.Min(x => x.ManufacturerReadability);
                ManufacturerFormatString = ManufacturerReadability.GetFormatString();

                // The means above must be set before this step, because each item's MeanDifference
                // and Deviation read them when these notifications make bindings re-query.
                errorOfIndicationTestanex.ForEach(x => x.UpdateDifference()); 

                RaisePropertyChanged(() => LinearityDeviation);
                RaisePropertyChanged(() => LinearityDeviationResult);
                RaisePropertyChanged(() => SensitivityDeviation);
                RaisePropertyChanged(() => SensitivityDeviationResult);
            }
        }

        public bool ShowMeanReading { get; set; }

        public bool ShowDifference { get; set; }
        
        #endregion

        public class ManufacturerReadingItem : ReadingItem
        {
            #region Members

            private readonly ManufacturerErrorOfIndicationTestViewModel _model;
            private readonly TestLoad _load;
            private double _manufacturerReadability;
            private string _manufacturerFormatString;
            private ManufacturerReadingItem _previousReading;

            #endregion

            #region Constructor

            public ManufacturerReadingItem(ManufacturerErrorOfIndicationTestViewModel model, TestLoad load) : base(model, load)
            {
                _model = model;
                _load = load;

                // The tooltip text comes from Translations, so it is re-raised whenever that
                // collection changes, for example when the texts load after the item is built.
                Translations.CollectionChanged += TranslationsCollectionChanged;
            }

            void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                RaisePropertyChanged(() => ReadingTooltip);
            }

            #endregion

            #region Properties

            public double ManufacturerReadability
            {
                get { return _manufacturerReadability; }
                set
                {
                    _manufacturerReadability = value;
                    RaisePropertyChanged(() => ManufacturerReadability);
                }
            }

            public string ManufacturerFormatString
            {
                get { return _manufacturerFormatString; }
                set
                {
                    _manufacturerFormatString = value;
                    RaisePropertyChanged(() => ManufacturerFormatString);
                }
            }

            public string ReadingTooltip
            {
                get
                {
                    // In absolute mode a linearity reading gets no tooltip; it is null unless the
                    // reading is sensitivity.
                    if (!_model.IsAbsoluteMethod && IsLinearity)
                    {
                        return Translations["ReadingTooltip"];
                    }
                    if (IsSensitivity)
                    {
                        return Translations["SensitivityToolTip"];
                    }
                    return null;
                }
            }
            
            public bool IsLinearity
            {
                // True only for a ManufacturerEoiTestLoad flagged as linearity; any other load
                // type counts as neither linearity nor sensitivity.
                get { return _load != null && _load is ManufacturerEoiTestLoad && ((ManufacturerEoiTestLoad)_load).IsLinearity; }
            }

            public bool IsSensitivity
            {
                get { return _load != null && _load is ManufacturerEoiTestLoad && ((ManufacturerEoiTestLoad)_load).IsSensitivity; }
            }

            private ManufacturerReadingItem PreviousReading
            {
                get
                {
                    // Finds the linearity reading with the highest TestPoint below this one; for
                    // linearity points 1, 3 and 5, point 5 links to point 3. A result is cached,
                    // but a null result is searched again on the next access.
                    if (_previousReading == null && IsLinearity)
                    {
                        _previousReading = _model.Readings.Select(x => (x as ManufacturerReadingItem))
                                                   .Where(x => (x != null && x.TestPoint < TestPoint && x.IsLinearity))
                                                   .OrderByDescending(x => x.TestPoint)
                                                   .FirstOrDefault();
                    }
                    return _previousReading;
                }
            }

            #endregion

            #region Overrides

            protected override void TestLoadUpdated()
            {
                // For example, a readability of 0.01 gives a manufacturer readability of 0.001,
                // one decimal place finer than the normal reading.
                ManufacturerReadability = Readability*0.1;
                ManufacturerFormatString = ManufacturerReadability.GetFormatString();
            }

            protected override void RefreshErrorOfIndication()
            {
                base.RefreshErrorOfIndication();
                // Recomputes the parent means, which in turn refreshes every annex reading, since
                // one changed reading shifts the mean that all of them are compared with.
                _model.UpdateMean();
            }
            
            #region Difference

            /// <summary>
            /// Difference is the weight difference from the current and the previous loads' reading
            /// </summary>
            public double? Difference
            {
                get
                {
                    if (PreviousReading != null)
                    {
                        // For example, 100.02 after 50.01 gives 50.01. The first linearity point
                        // and non-linearity readings have no previous reading and return null.
                        return (Reading - PreviousReading.Reading);
                    }
                    return null;                    
                }
            }

            public double? MeanDifference
            {
                get
                {
                    if (_model.IsAbsoluteMethod)
                    {
                        var diff = Difference;
                        var mean = _model.MeanDifference;

                        // Lifted subtraction gives null when there is no Difference; for example,
                        // a step of 50.01 against a mean step of 50.00 gives 0.01.
                        return diff - mean;
                    }
                    if (IsLinearity)
                    {
                        return Reading - _model.MeanReading;
                    }
                    return null;
                }
            }

            public double? PreviousDeviation
            {
                get 
                { 
                    if (PreviousReading != null)
                    {
                        return PreviousReading.Deviation;
                    }       
                    return null;
                }
            }

            public double? Deviation
            {
                get
                {
                    // Adds this step's MeanDifference to the previous reading's Deviation, which
                    // recurses down the chain, so it is a running sum treating null as 0; steps of
                    // 0.01, -0.02 and 0.005 give 0.01, -0.01 and -0.005.
                    return MeanDifference.GetValueOrDefault() + PreviousDeviation.GetValueOrDefault();
                }
            }

            public void UpdateDifference()
            {
                // These values are computed and have no setters, so bindings learn of a new mean
                // only through these notifications.
                RaisePropertyChanged(() => Difference);
                RaisePropertyChanged(() => MeanDifference);
                RaisePropertyChanged(() => Deviation);
            }

            #endregion

            protected override void StoreReadingValues(ErrorOfIndicationReading reading)
            {
                base.StoreReadingValues(reading);

                // Only a ManufacturerErrorOfIndicationReading receives the linearity and
                // sensitivity flags; other reading types keep only the base values.
                var moeReading = reading as ManufacturerErrorOfIndicationReading;
                if (moeReading != null)
                {
                    moeReading.IsLinearity = IsLinearity;
                    moeReading.IsSensitivity = IsSensitivity;
                }
            }

            protected override ErrorOfIndicationReadingPoint GetReadingPoint()
            {
                var reading = new ManufacturerErrorOfIndicationReadingPoint();

                reading.Value = Reading;
                reading.Deviation = ErrorOfIndication;

                // The reading keeps the normal format, while the deviation uses the finer
                // manufacturer format.
                reading.Value.Format = FormatString;
                reading.Deviation.Format = ManufacturerFormatString;

                reading.Difference = Difference;
                // Difference and MeanDifference are null for points without a previous reading or
                // outside linearity, so a format is set only when a value exists.
                if (reading.Difference != null)
                {
                    reading.Difference.Format = ManufacturerFormatString;
                }

                reading.MeanDifference = MeanDifference;
                if (reading.MeanDifference != null)
                {
                    reading.MeanDifference.Format = ManufacturerFormatString;
                }

                return reading;
            }

            #endregion
        }
    }
}
