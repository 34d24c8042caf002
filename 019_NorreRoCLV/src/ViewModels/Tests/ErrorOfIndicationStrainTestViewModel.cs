using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.CLV.Models;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.ViewModels.Tests
{
    /// <summary>
    /// The error of indication of a non-vehicle device with its strain load: the increasing (and
    /// decreasing) test loads, then the strain points, each the weights applied on top of a
    /// substitute load, read and judged against the non-vehicle tolerance at their load; the
    /// sensitivity and scale-blank answers. Kept in the certificate's error of indication (strain)
    /// run, as found or as left by the same rule as the error of indication screen.
    /// </summary>
    public class ErrorOfIndicationStrainTestViewModel : CLVBaseTestViewModel
    {
        public ErrorOfIndicationStrainTestViewModel(BaseTestRunViewModel<ICLVCertificate> baseViewModel, int position, int increasingTestPoints,
            bool performDecreasingTest, int decreasingTestPoints, int strainLoadTestPoints)
            : base(baseViewModel, position)
        {
            var run = CurrentCertificate.ErrorOfIndicationStrain;
            IncreasingReadings = new ObservableCollection<ReadingItem>();
            DecreasingReadings = new ObservableCollection<ReadingItem>();
            StrainReadings = new ObservableCollection<StrainReadingItem>();
            PerformDecreasingTest = performDecreasingTest;
            PerformStrainLoad = run.Test.PerformStrainLoad;
            for (var i = 1; i <= increasingTestPoints; i++)
                IncreasingReadings.Add(new ReadingItem(this) { TestPoint = i });
            for (var i = 1; performDecreasingTest && i <= decreasingTestPoints; i++)
                DecreasingReadings.Add(new ReadingItem(this) { TestPoint = increasingTestPoints + i, IsDecreasing = true });
            for (var i = 1; i <= strainLoadTestPoints; i++)
                StrainReadings.Add(new StrainReadingItem(this) { TestPoint = i });
            Restore();
        }

        public ObservableCollection<ReadingItem> IncreasingReadings { get; }

        public ObservableCollection<ReadingItem> DecreasingReadings { get; }

        public ObservableCollection<StrainReadingItem> StrainReadings { get; }

        public bool PerformDecreasingTest { get; }

        public bool PerformStrainLoad { get; set; }

        public PassFail? SensivityAtZero { get; set; }

        public PassFail? SensitivityAtMax { get; set; }

        public PassFail? ScaleBlanksSTP18Option { get; set; }

        public string ScaleBlanksSTP18Text { get; set; }

        /// <summary> The as-found pass, or the pass after it while not only as left is performed (the error of indication screen's rule). </summary>
        private bool SavesAsFound => CurrentCertificate.CurrentOption == Options.AsFound ||
            (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && CurrentCertificate.OptionsPerformed != UniqueOption.AsLeftOnly);

        public override List<BaseValidatingViewModel> Children =>
            IncreasingReadings.Concat(DecreasingReadings).Cast<BaseValidatingViewModel>()
                .Concat(PerformStrainLoad ? StrainReadings.Cast<BaseValidatingViewModel>() : Enumerable.Empty<BaseValidatingViewModel>()).ToList();

        public override void Save()
        {
            var run = CurrentCertificate.ErrorOfIndicationStrain;
            run.IncreasingTestPoints = IncreasingReadings.Count;
            run.PerformDecreasing = PerformDecreasingTest;
            run.DecreasingTestPoints = DecreasingReadings.Count;
            run.StrainLoadTestPoints = StrainReadings.Count;
            run.Test.PerformStrainLoad = PerformStrainLoad;
            var asFound = SavesAsFound;
            IncreasingReadings.Concat(DecreasingReadings).ForEach(x => x.Save(run.Test, asFound));
            if (PerformStrainLoad)
                StrainReadings.ForEach(x => x.Save(run.Test, asFound));
            var results = new ErrorOfIndicationStrainTest.ErrorOfIndicationStrainResults
            {
                SensivityAtZero = SensivityAtZero, SensitivityAtMax = SensitivityAtMax,
                ScaleBlanksSTP18Option = ScaleBlanksSTP18Option, ScaleBlanksSTP18Text = ScaleBlanksSTP18Text,
            };
            // A failed pass skips the later tests of that pass, as the error of indication does.
            if (asFound)
            {
                run.Test.AsFoundResults = results;
                CurrentCertificate.SkipAsFoundTests = !run.Test.AsFoundPassed;
                CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundPerformance = CurrentCertificate.SkipAsFoundTests;
            }
            else
            {
                run.Test.AsLeftResults = results;
                CurrentCertificate.SkipAsLeftTests = !run.Test.AsLeftPassed;
                CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftPerformance = CurrentCertificate.SkipAsLeftTests;
            }
        }

        /// <summary> Saves what was entered, then skips the later as-left tests (and the as-found ones during the as-found pass). </summary>
        public override void FailScreen()
        {
            Save();
            CurrentCertificate.SkipAsLeftTests = true;
            CurrentCertificate.SkipAsLeftStrainLoad = CurrentCertificate.SkipAsLeftPerformance = true;
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.SkipAsFoundTests = true;
                CurrentCertificate.SkipAsFoundStrainLoad = CurrentCertificate.SkipAsFoundPerformance = true;
            }
        }

        /// <summary> Loads and readings of the stored test, of the pass this screen runs. </summary>
        public override void Restore()
        {
            base.Restore();
            var test = CurrentCertificate.ErrorOfIndicationStrain.Test;
            var asFound = BaseViewModel.StoredOption != Options.AsLeft;
            IncreasingReadings.Concat(DecreasingReadings).ForEach(x => x.Restore(test, asFound));
            StrainReadings.ForEach(x => x.Restore(test, asFound));
            var results = asFound ? test.AsFoundResults : test.AsLeftResults ?? test.AsFoundResults;
            if (results == null)
                return;
            SensivityAtZero = results.SensivityAtZero;
            SensitivityAtMax = results.SensitivityAtMax;
            ScaleBlanksSTP18Option = results.ScaleBlanksSTP18Option;
            ScaleBlanksSTP18Text = results.ScaleBlanksSTP18Text;
        }

        /// <summary> A linearity point: its test load read and judged against the non-vehicle tolerance. </summary>
        public class ReadingItem : CLVNonVehicleWeighingReadingViewModel<ErrorOfIndicationStrainTestViewModel>
        {
            public ReadingItem(ErrorOfIndicationStrainTestViewModel testViewModel) : base(testViewModel)
            {
            }

            public bool IsDecreasing { get; set; }

            public void Save(ErrorOfIndicationStrainTest test, bool asFound)
            {
                var point = test.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (point == null)
                {
                    point = new ErrorOfIndicationStrainTest.ErrorOfIndicationStrainTestPoint { TestPoint = TestPoint, IsDecreasing = IsDecreasing };
                    test.TestPoints.Add(point);
                }
                point.TestLoad = GetReadingPoint(TestLoad);
                var reading = new ErrorOfIndicationStrainTest.ErrorOfIndicationStrainReading
                {
                    Reading = GetReadingPoint(Reading), Deviation = GetReadingPoint(Deviation), Tolerance = GetReadingPoint(Tolerance), Result = Result,
                };
                if (asFound)
                    point.AsFound = reading;
                else
                    point.AsLeft = reading;
            }

            public void Restore(ErrorOfIndicationStrainTest test, bool asFound)
            {
                var point = test.TestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (point?.TestLoad == null)
                    return;
                TestLoad = point.TestLoad;
                var reading = asFound ? point.AsFound : point.AsLeft;
                if (reading?.Reading != null)
                    Reading = reading.Reading;
            }
        }

        /// <summary> A strain point: the weights applied on top of the substitute load; the load read is their sum. </summary>
        public class StrainReadingItem : CLVNonVehicleWeighingReadingViewModel<ErrorOfIndicationStrainTestViewModel>
        {
            private double _weightsApplied;
            private double _substituteWeight;

            public StrainReadingItem(ErrorOfIndicationStrainTestViewModel testViewModel) : base(testViewModel)
            {
            }

            public double WeightsApplied
            {
                get { return _weightsApplied; }
                set
                {
                    _weightsApplied = value;
                    TestLoad = _weightsApplied + _substituteWeight;
                    RaisePropertyChanged(() => WeightsApplied);
                }
            }

            public double SubstituteWeight
            {
                get { return _substituteWeight; }
                set
                {
                    _substituteWeight = value;
                    TestLoad = _weightsApplied + _substituteWeight;
                    RaisePropertyChanged(() => SubstituteWeight);
                }
            }

            public void Save(ErrorOfIndicationStrainTest test, bool asFound)
            {
                var point = test.StrainTestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (point == null)
                {
                    point = new ErrorOfIndicationStrainTest.EoiStrainPoint { TestPoint = TestPoint };
                    test.StrainTestPoints.Add(point);
                }
                point.WeightsApplied = GetReadingPoint(WeightsApplied);
                var reading = new ErrorOfIndicationStrainTest.EoIStrainLoadTestPoint
                {
                    SubstituteWeight = GetReadingPoint(SubstituteWeight), Reading = GetReadingPoint(Reading),
                    Deviation = GetReadingPoint(Deviation), Tolerance = GetReadingPoint(Tolerance), Result = Result,
                };
                if (asFound)
                    point.AsFound = reading;
                else
                    point.AsLeft = reading;
            }

            public void Restore(ErrorOfIndicationStrainTest test, bool asFound)
            {
                var point = test.StrainTestPoints.FirstOrDefault(x => x.TestPoint == TestPoint);
                if (point == null)
                    return;
                // The weights applied are the point's, so the as-left row takes the as-found ones.
                WeightsApplied = point.WeightsApplied ?? 0;
                var reading = asFound ? point.AsFound : point.AsLeft;
                if (reading == null)
                    return;
                SubstituteWeight = reading.SubstituteWeight ?? 0;
                if (reading.Reading != null)
                    Reading = reading.Reading;
            }
        }
    }
}
