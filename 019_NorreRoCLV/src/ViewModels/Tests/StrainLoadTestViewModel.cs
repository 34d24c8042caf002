/*
 * Drives one strain-load test screen of a certificate: it keeps a resizable list of nested
 * ReadingItem rows, one per test point, plus two pass/fail selections (sensitivity at max and
 * scale blanks) and the scale-blanks text. The constructor seeds each row's applied weights from
 * the specification, the inspection data or, on the as-left pass, from stored test points. Rows
 * call back into the parent when their reference load, weights or reading change, so failure state
 * and the scale-blanks verdict are recomputed. Save and Restore move the data to and from
 * CurrentCertificate.StrainLoad.Test, choosing the as-found or as-left slots by the current
 * option.
 */
namespace NorreRo.CLV.ViewModels.Tests
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using NorreRo.Core.ViewModels;
    using NorreRo.Core.Models;
    using NorreRo.CLV.Models;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Common.Utils;
    using ISFS.WPF.Core.DataModels;
    using NorreRo.Common.Domain.Extensions;

    public class StrainLoadTestViewModel: CLVBaseTestViewModel
    {
        /// <summary>
        /// Backing count of test points; the constructor writes it directly, so UpdateReadings must
        /// be called by hand there.
        /// </summary>
        private int _testPoints;
        private PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail> _scaleBlanksStp18Option;
        private string _scaleBlanksStp18Text;
        private PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail> _sensitivityAtMax;

        public ObservableCollection<PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail>> PassFailOptions { get; set; }

        /// <summary>
        /// Readings and PassFailOptions must exist before UpdateReadings and
        /// UpdateTranslationsLocal run, as both fill them. Weight sources are tried in order: the
        /// specification when ShouldUse is set, otherwise the inspection data when it has points.
        /// On the as-left pass, stored test points then overwrite those weights and the reference
        /// loads. Setting WeightsApplied here triggers CalculateScaleBlanks, which returns early
        /// because the scale-blanks text is still unset.
        /// </summary>
        public StrainLoadTestViewModel(NorreRo.Core.ViewModels.BaseTestRunViewModel<ICLVCertificate> baseViewModel, int position, int numberOfTestPoints): base(baseViewModel, position)
        {
            Readings = new ObservableCollection<ReadingItem>();
            PassFailOptions = new ObservableCollection<PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail>>();
            _testPoints = numberOfTestPoints;
            UpdateReadings();
            UpdateTranslationsLocal();

            if (baseViewModel.CurrentCertificate.Specification.ShouldUse)
            {
                Readings.ForEach(x =>
                {
                    var testL = baseViewModel.CurrentCertificate.Specification.StrainLoadTestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    if (testL != null)
                    {
                        x.WeightsApplied = testL.TestLoad;
                    }
                });
            }
            else if (CurrentCertificate.InspectionData.UseInspectionData && CurrentCertificate.InspectionData.StrainLoadTestPoints.Count > 0)
            {
                Readings.ForEach(x =>
                {
                    var testL = baseViewModel.CurrentCertificate.InspectionData.StrainLoadTestPoints.FirstOrDefault(y => y.TestPoint == x.TestPoint);
                    if (testL != null)
                    {
                        x.WeightsApplied = testL.TestLoad;
                    }
                });
            }

            if (CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsLeft && CurrentCertificate.StrainLoad.Test != null)
            {
                Readings.ForEach(x =>
                {
                    var strainLoadTestPoint = CurrentCertificate.StrainLoad.Test.TestPoints.FirstOrDefault(y => x.TestPoint == y.TestPoint);

                    if (strainLoadTestPoint != null)
                    {
                        x.WeightsApplied = strainLoadTestPoint.WeightsApplied;
                        x.ReferenceTestLoad = strainLoadTestPoint.ReferenceLoad;
                    }
                });

                // Selections shown on the as-left pass start from what was chosen on the as-found
                // pass.
                if (CurrentCertificate.StrainLoad.Test.AsFoundResults != null)
                {
                    SensitivityAtMax = PassFailOptions.FirstOrDefault(x => x.Value == CurrentCertificate.StrainLoad.Test.AsFoundResults.SensitivityAtMax);
                    ScaleBlanksSTP18Option = PassFailOptions.FirstOrDefault(x => x.Value == CurrentCertificate.StrainLoad.Test.AsFoundResults.ScaleBlanksSTP18Option);
                    ScaleBlanksSTP18Text = CurrentCertificate.StrainLoad.Test.AsFoundResults.ScaleBlanksSTP18Text;
                }
            }
        }

        /// <summary>
        /// A Fail choice adds a translated error; Pass or null removes it, since the message text
        /// itself is the key.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail> SensitivityAtMax
        {
            get 
            {
                return this._sensitivityAtMax; 
            }

            set
            {
                this._sensitivityAtMax = value;
                if (this._sensitivityAtMax != null && this._sensitivityAtMax.Value == PassFail.Fail)
                {
                    AddError(MsgSensitivityMax);
                }
                else
                {
                    this.RemoveMessage(MsgSensitivityMax);
                }

                this.RaisePropertiesChanged();
                return;
            }
        }

        /// <summary>
        /// Each edit re-derives the scale-blanks verdict from the number typed.
        /// </summary>
        public string ScaleBlanksSTP18Text
        {
            get { return this._scaleBlanksStp18Text; }
            set
            {
                this._scaleBlanksStp18Text = value;
                this.CalculateScaleBlanks();
                this.RaisePropertiesChanged();
                return;
            }
        }

        /// <summary>
        /// Compares the typed value with the largest TestLoad plus ReferenceTestLoad over all rows,
        /// with 5% headroom. Example: rows summing to 100 and 150 give a limit of 157.5; a value of
        /// 160 selects Fail, 150 selects Pass. Text that does not parse as a double leaves the
        /// current selection as it is.
        /// </summary>
        private void CalculateScaleBlanks()
        {
            double stp18Value;
            if (!double.TryParse(this._scaleBlanksStp18Text, out stp18Value))
            {
                return;
            }

            // For each row the maximum over all rows is computed, and the first row whose sum
            // equals it is kept; with sums 100, 150, 150 the second row is taken.
            var highestReading = Readings.Select(r => new { r, maxTestLoad = Readings.Max(m => m.TestLoad + m.ReferenceTestLoad) }).Where(d => d.r.TestLoad + d.r.ReferenceTestLoad == d.maxTestLoad).Select(d => d.r).FirstOrDefault();

            var maxTestLoad = highestReading.TestLoad + highestReading.ReferenceTestLoad;
            if (stp18Value > maxTestLoad * 1.05)
            {
                this.ScaleBlanksSTP18Option = ScaleBlanksSTP18Option = PassFailOptions.FirstOrDefault(x => x.Value == PassFail.Fail);
            }
            else
            {
                this.ScaleBlanksSTP18Option = PassFailOptions.FirstOrDefault(x => x.Value == PassFail.Pass);
            }
        }

        /// <summary>
        /// Besides the error message, the text property is revalidated, because its validity may
        /// depend on this verdict.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail> ScaleBlanksSTP18Option
        {
            get { return this._scaleBlanksStp18Option; }
            set
            {
                this._scaleBlanksStp18Option = value;

                if (this._scaleBlanksStp18Option != null && this._scaleBlanksStp18Option.Value == PassFail.Fail)
                {
                    AddError(MsgScaleBlanks);
                }
                else
                {
                    this.RemoveMessage(MsgScaleBlanks);
                }

                this.ValidateProperty(() => ScaleBlanksSTP18Text);
                this.RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// True when either selection is Fail or any row's indication result is Fail.
        /// </summary>
        public bool StrainFailed
        {
            get
            {
                return (this._sensitivityAtMax != null && this._sensitivityAtMax.Value == PassFail.Fail) 
                    || (this._scaleBlanksStp18Option != null && this._scaleBlanksStp18Option.Value == PassFail.Fail) 
                    || this.Readings.Any(x => x.Result == PRIRONOR.Certificates.Common.Models.IndicationResult.Fail);
            }
        }

        /// <summary>
        /// With no rows only the base validity counts; otherwise every row must also be valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                var localIsValid = base.IsValid;
                if (this.Readings != null && this.Readings.Count > 0)
                {
                    localIsValid &= this.Readings.All(x => x.IsValid);
                }

                return localIsValid;
            }
        }

        /// <summary>
        /// Raised together because each of these four can change when any one of them is set.
        /// </summary>
        internal void RaisePropertiesChanged()
        {
            RaisePropertyChanged(() => StrainFailed);
            RaisePropertyChanged(() => this.ScaleBlanksSTP18Text);
            RaisePropertyChanged(() => this.ScaleBlanksSTP18Option);
            RaisePropertyChanged(() => this.SensitivityAtMax);
        }

        /// <summary>
        /// Builds the message from the ConditionFailedStatement template and the label, so add and
        /// remove produce the same text.
        /// </summary>
        private string MsgSensitivityMax
        {
            get
            {
                return string.Format(Translations["ConditionFailedStatement"], Translations["SensitivityAtMax"]);
            }
        }

        private string MsgScaleBlanks
        {
            get
            {
                return string.Format(Translations["ConditionFailedStatement"], Translations["ScaleBlanksLabel"]);
            }
        }

        /// <summary>
        /// Captures the current selections before the options are rebuilt, then reselects the
        /// matching new items. When nothing is selected yet, the stored as-left results are
        /// preferred over the as-found ones; with neither, the selection stays null.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            var currentSensivityAtFullCapacity = this.SensitivityAtMax == null ? (this.CurrentCertificate.StrainLoad.Test.AsLeftResults == null ? (this.CurrentCertificate.StrainLoad.Test.AsFoundResults == null ? (PassFail?)null : this.CurrentCertificate.StrainLoad.Test.AsFoundResults.SensitivityAtMax) : this.CurrentCertificate.StrainLoad.Test.AsLeftResults.SensitivityAtMax) : this.SensitivityAtMax.Value;
            var currentScaleBlanks = ScaleBlanksSTP18Option == null ? (CurrentCertificate.StrainLoad.Test.AsLeftResults == null ? (CurrentCertificate.StrainLoad.Test.AsFoundResults == null ? (PassFail?)null : CurrentCertificate.StrainLoad.Test.AsFoundResults.ScaleBlanksSTP18Option) : CurrentCertificate.StrainLoad.Test.AsLeftResults.ScaleBlanksSTP18Option) : ScaleBlanksSTP18Option.Value;

            this.UpdateLists();

            this.SensitivityAtMax = currentSensivityAtFullCapacity.HasValue ? PassFailOptions.FirstOrDefault(x => x.Value == currentSensivityAtFullCapacity) : null;
            this.ScaleBlanksSTP18Option = currentScaleBlanks.HasValue ? PassFailOptions.FirstOrDefault(x => x.Value == currentScaleBlanks.Value) : null;
        }

        /// <summary>
        /// Options always come in the order Pass, Fail, with labels from the translations keyed by
        /// the enum names.
        /// </summary>
        private void UpdateLists()
        {
            this.PassFailOptions.Clear();
            this.PassFailOptions.Add(new PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail>(PassFail.Pass, this.Translations[PassFail.Pass.ToString()]));
            this.PassFailOptions.Add(new PRIRONOR.Certificates.Common.Models.EnumListItem<PassFail>(PassFail.Fail, this.Translations[PassFail.Fail.ToString()]));
            return;
        }

        public int MinTestPoints 
        {
            get { return this.CurrentCertificate.MinStrainLoadTestPoints; } 
        }

        public int MaxTestPoints 
        {
            get { return this.CurrentCertificate.MaxStrainLoadTestPoints; }
        }

        /// <summary>
        /// True only when the as-found pass was performed and not skipped, some option was
        /// performed, and both stored as-found selections are set and not Fail.
        /// </summary>
        public bool AlllowAsLeftChanges
        {
            get
            {
                return AsFoundPerformed && !this.CurrentCertificate.SkipAsFoundStrainLoad && CurrentCertificate.OptionsPerformed != PRIRONOR.Certificates.Common.Models.UniqueOption.None && this.CurrentCertificate.StrainLoad != null && this.CurrentCertificate.StrainLoad.Test != null  && this.CurrentCertificate.StrainLoad.Test.AsFoundResults.SensitivityAtMax != null && this.CurrentCertificate.StrainLoad.Test.AsFoundResults.SensitivityAtMax.Value != PassFail.Fail && this.CurrentCertificate.StrainLoad.Test.AsFoundResults.ScaleBlanksSTP18Option != null && this.CurrentCertificate.StrainLoad.Test.AsFoundResults.ScaleBlanksSTP18Option.Value != PassFail.Fail;
            }
        }

        public ObservableCollection<ReadingItem> Readings { get; set; }
        /// <summary>
        /// The setter resizes Readings to the new count through UpdateReadings.
        /// </summary>
        public int TestPoints 
        {
            get 
            {
                return _testPoints;
            }
            set 
            {
                _testPoints = value;
                RaisePropertyChanged(() => TestPoints);
                UpdateReadings();
            }
        }

        /// <summary>
        /// Exposes the rows to the base validation as its child view models.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get { return Readings.ToList<BaseValidatingViewModel>(); }
        }

        /// <summary>
        /// Setting TestPoints first resizes the rows to the stored count before each row restores
        /// itself. The text is set last, and that setter recalculates the scale-blanks verdict, so
        /// a parsable text overrides the option restored just before it.
        /// </summary>
        public override void Restore()
        {
            base.Restore();

            var test = CurrentCertificate.StrainLoad.Test;

            if (test == null)
            {
                return;
            }

            TestPoints = test.TestPoints.Count;

            // The as-left screen restores the as-left values once they are saved.
            var asLeft = BaseViewModel.StoredOption == PRIRONOR.Certificates.Common.Models.Options.AsLeft && test.AsLeftResults != null;
            foreach (var reading in Readings)
            {
                reading.Restore(test, asLeft);
            }
            
            // Restoring the selections also takes them from the results of that pass.
            var results = asLeft ? test.AsLeftResults : test.AsFoundResults;
            this.SensitivityAtMax = PassFailOptions.FirstOrDefault(x => x.Value == results.SensitivityAtMax);
            this.ScaleBlanksSTP18Option = PassFailOptions.FirstOrDefault(x => x.Value == results.ScaleBlanksSTP18Option);
            this.ScaleBlanksSTP18Text = results.ScaleBlanksSTP18Text;
        }

        /// <summary>
        /// Counts outside 1 to 10 are ignored and the rows stay as they are. Example: going from 3
        /// rows to 5 appends points 4 and 5; going to 2 removes from index 2, dropping point 3
        /// onward. Test points are numbered from 1.
        /// </summary>
        private void UpdateReadings()
        {
            if (TestPoints < 1 || TestPoints > 10)
            {
                return;
            }

            while (Readings.Count > TestPoints)
            {
                Readings.RemoveAt(TestPoints);
            }

            while (TestPoints > Readings.Count)
            {
                var index = Readings.Count + 1;
                Readings.Add(GetReadingItem(index));
            }

            ResetFocus();
        }

        /// <summary>
        /// Each new row is tied to this view model through AttachToParent.
        /// </summary>
        private ReadingItem GetReadingItem(int testPoint)
        {            
            var item = new ReadingItem(this) { TestPoint = testPoint };
            item.AttachToParent();

            return item;
        }

        /// <summary>
        /// Results go to the as-found slot when the current option is AsFound, or when it is the
        /// enum's default and the certificate is not as-left only; otherwise to the as-left slot.
        /// The stored test's Passed flag then sets the matching skip flags, so a failed pass skips
        /// its remaining tests and performance.
        /// </summary>
        public override void Save()
        {
            CurrentCertificate.StrainLoad.TestPoints = TestPoints;
            var test = CurrentCertificate.StrainLoad.Test;
            // Stored points past the count are dropped, so the verdict and a restore keep to it.
            test.TestPoints.RemoveAll(x => x.TestPoint > TestPoints);
            Readings.ForEach(x => x.Save(test));

            var results = new StrainResults();
            results.SensitivityAtMax = this.SensitivityAtMax == null ? (PassFail?)null : this.SensitivityAtMax.Value;
            results.ScaleBlanksSTP18Option = this.ScaleBlanksSTP18Option == null ? (PassFail?)null : this.ScaleBlanksSTP18Option.Value;
            results.ScaleBlanksSTP18Text = this.ScaleBlanksSTP18Text;

            if (CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsFound ||
                (CurrentCertificate.CurrentOption == default(PRIRONOR.Certificates.Common.Models.Options) &&
                 CurrentCertificate.OptionsPerformed != PRIRONOR.Certificates.Common.Models.UniqueOption.AsLeftOnly))
            {
                CurrentCertificate.StrainLoad.Test.AsFoundResults = results;
                CurrentCertificate.SkipAsFoundTests = !CurrentCertificate.StrainLoad.Test.Passed;
                CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundTests;
            }
            else
            {
                CurrentCertificate.StrainLoad.Test.AsLeftResults = results;
                CurrentCertificate.SkipAsLeftTests = !CurrentCertificate.StrainLoad.Test.Passed;
                CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftTests;
            }
        }

        /// <summary>
        /// Both overrides only signal that Messages changed, so bound views re-read the combined
        /// list.
        /// </summary>
        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => this.Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => this.Messages);
        }

        /// <summary>
        /// Flattens every row's messages into one list; with no rows the list is empty.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            var result = new List<Message>();

            if (this.Readings != null && this.Readings.Count > 0)
            {
                result.AddRange(this.Readings.SelectMany(y => y.Messages));
            }

            return result;
        }

        /// <summary>
        /// Always skips the as-left tests, and the as-found ones too when the screen is on the
        /// as-found pass.
        /// </summary>
        public override void FailScreen()
        {
            CurrentCertificate.SkipAsLeftTests = true;
            CurrentCertificate.SkipAsLeftPerformance = this.CurrentCertificate.SkipAsLeftTests;

            if (CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsFound)
            {
                CurrentCertificate.SkipAsFoundTests = true;
                CurrentCertificate.SkipAsFoundPerformance = this.CurrentCertificate.SkipAsFoundTests;
            }
        }

        /// <summary>
        /// A nonzero reference load is copied to every row whose reference load is still about
        /// zero; a zero load changes nothing. Each copy re-enters this method through the row's
        /// setter, but a row that already holds the load no longer matches the filter, so the
        /// spread ends once no zero rows remain.
        /// </summary>
        private void ReferenceTestLoadUpdated(double load)
        {
            if (load.AlmostEqual(0.0))
            {
                return;
            }

            var all = from readingItem in Readings where readingItem.ReferenceTestLoad.AlmostEqual(0.0) select readingItem;
            foreach (var readingItem in all)
            {
                readingItem.ReferenceTestLoad = load;
            }
        }

        /// <summary>
        /// The StrainFailed error is added only when a row's result is Fail; when only a selection
        /// is Fail the key is removed, as those selections carry their own messages.
        /// </summary>
        private void CheckIfTestFailed()
        {
            RaisePropertiesChanged();
            this.ValidateProperty(() => StrainFailed);

            if (this.StrainFailed)
            {
                if (Readings.Any(x => x.Result == PRIRONOR.Certificates.Common.Models.IndicationResult.Fail))
                {
                    this.AddError("StrainFailed");
                    return;
                }
            }

            this.RemoveMessage("StrainFailed");
        }

        /// <summary>
        /// One test-point row; it forwards its changes to the parent test view model.
        /// </summary>
        public class ReadingItem : CLVWeighingReadingViewModel<StrainLoadTestViewModel>
        {
            private double _referenceTestLoad;
            private double _weightsApplied;

            public ReadingItem(StrainLoadTestViewModel testViewModel)
                : base(testViewModel)
            {           
                this.AddIsValidListener(TestViewModel);
            }

            public double ReferenceTestLoad
            {
                get
                {
                    return this._referenceTestLoad;
                }
                set
                {
                    this._referenceTestLoad = value;
                    RaisePropertyChanged(() => ReferenceTestLoad);
                    TestViewModel.ReferenceTestLoadUpdated(this._referenceTestLoad);
                }
            }

            protected override void ReadingUpdated()
            {
                base.ReadingUpdated();
                TestViewModel.CheckIfTestFailed();
            }

            /// <summary>
            /// Setting the applied weights also sets TestLoad and makes the parent recompute the
            /// scale-blanks verdict.
            /// </summary>
            public double WeightsApplied { 
                get {
                    return _weightsApplied;
                } 
                set 
                {
                    _weightsApplied = value;
                    TestLoad = _weightsApplied;
                    TestViewModel.CalculateScaleBlanks();
                    RaisePropertyChanged(() => WeightsApplied);
                } 
            }

            /// <summary>
            /// Twice the device's maximum capacity in the low range; 500 gives 1000.
            /// </summary>
            public double TwoMaxCapacity
            {
                get { return CurrentCertificate.Device.GetMaxCapacity(PRIRONOR.Certificates.Common.Models.RangeOption.Low) * 2; }
            }

            /// <summary>
            /// Wraps a value with VerificationFormatString so it is stored with the display format.
            /// </summary>
            internal override PRIRONOR.Certificates.Common.Models.NumberDisplay GetReadingPoint(double value)
            {
                var format = VerificationFormatString;
                return new PRIRONOR.Certificates.Common.Models.NumberDisplay { Format = format, ActualValue = value };
            }

            /// <summary>
            /// Finds the stored point with this row's number or appends a new one, then writes the
            /// reading, deviation, tolerance and result. The same option rule as the parent's Save
            /// chooses between the as-found and as-left reading and reference load.
            /// </summary>
            public void Save(StrainLoadTest strainLoadTest)
            {
                this.Save();
                var testPoint = strainLoadTest.TestPoints.FirstOrDefault(x => x.TestPoint == this.TestPoint);

                if (testPoint == null)
                {
                    testPoint = new StrainLoadTestPoint { TestPoint = TestPoint };

                    strainLoadTest.TestPoints.Add(testPoint);
                }

                testPoint.WeightsApplied = this.WeightsApplied;

                var strainLoadReading = new StrainLoadReading
                {
                    Reading = GetReadingPoint(Reading),
                    Deviation = GetReadingPoint(Deviation),
                    Tolerance = GetReadingPoint(Tolerance),
                    Result = Result
                };

                if (CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsFound ||
                    (CurrentCertificate.CurrentOption == default(PRIRONOR.Certificates.Common.Models.Options) &&
                     CurrentCertificate.OptionsPerformed != PRIRONOR.Certificates.Common.Models.UniqueOption.AsLeftOnly))
                {
                    testPoint.AsFoundStrainLoadReading = strainLoadReading;
                    testPoint.ReferenceLoad = GetReadingPoint(ReferenceTestLoad);
                }
                else
                {
                    testPoint.AsLeftStrainLoadReading = strainLoadReading;
                    testPoint.ReferenceLoadAsLeft = GetReadingPoint(ReferenceTestLoad);
                }

            }


            /// <summary>
            /// Points not in the stored test leave the row as it is. Setting WeightsApplied and
            /// ReferenceTestLoad runs their setters, so TestLoad, the scale-blanks verdict and zero
            /// reference loads on other rows are updated as well.
            /// </summary>
            internal void Restore(StrainLoadTest test, bool asLeft)
            {
                var testPoint = test.TestPoints.FirstOrDefault(x => x.TestPoint == this.TestPoint);

                if (testPoint == null)
                {
                    return;
                }

                WeightsApplied = testPoint.WeightsApplied;
                ReferenceTestLoad = asLeft ? testPoint.ReferenceLoadAsLeft : testPoint.ReferenceLoad;
                Reading = (asLeft ? testPoint.AsLeftStrainLoadReading : testPoint.AsFoundStrainLoadReading).Reading;
            }
        }
    }
}
