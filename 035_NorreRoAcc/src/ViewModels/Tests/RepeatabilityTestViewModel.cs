using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.Acc.Models;
using NorreRo.Acc.Models.Tolerance.Repeatability;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace NorreRo.Acc.ViewModels.Tests
{
    /// <summary>
    /// A repeatability test: the same load read again and again; the result (spread, standard
    /// deviation, tolerance and verdict) is the annex's kind of repeatability result.
    /// </summary>
    public class RepeatabilityTestViewModel : AccBaseTestViewModel
    {
        /// <summary> One indication of the load. </summary>
        public class ReadingItem : AccWeighingReadingViewModel<RepeatabilityTestViewModel>, IRepeatabilityReadingValue
        {
            private bool _notPerformed;

            public ReadingItem(RepeatabilityTestViewModel testViewModel, int testPoint) : base(testViewModel)
            {
                TestPoint = testPoint;
                ReadingUpdated(testViewModel.TestLoad.Load.GetValueOrDefault());
                HasReading = false;
            }

            public int TestPoint { get; }

            public double? Value => Indication;

            public bool NotPerformed
            {
                get => _notPerformed;
                set { _notPerformed = value; RaisePropertyChanged(() => NotPerformed); TestViewModel.ToleranceReading?.UpdateDeviations(); }
            }

            /// <summary> The indication less the load. </summary>
            public double? Deviation => Indication.HasValue ? Indication - TestViewModel.TestLoad.Load.GetValueOrDefault() : null;

            protected override void OnReadingChanged()
            {
                RaisePropertyChanged(() => Deviation);
                TestViewModel.ToleranceReading?.UpdateDeviations();
            }
        }

        private readonly List<ReadingItem> _readings = new List<ReadingItem>();

        public RepeatabilityTestViewModel(AccBaseTestRunViewModel baseViewModel, int position, TestLoad load, int numberOfReadings) : base(baseViewModel, position)
        {
            IsInitializing = true;
            TestLoad = load;
            var annex = CurrentCertificate.SelectedToleranceAnnex;
            ToleranceReading = annex.HasFlag(ToleranceType.Manufacturer)
                ? new ManufacturerRepeatabilityToleranceReading(CurrentCertificate, load, () => _readings.Count, position)
                : annex.HasFlag(ToleranceType.Customer)
                    ? new CustomerRepeatabilityToleranceReading(CurrentCertificate, load, position)
                    : new OimlRepeatabilityToleranceReading(CurrentCertificate, load, position);
            ToleranceReading.ReadingsProvider = () => _readings;
            if (ToleranceReading.ToleranceComponent is Models.Tolerance.CustomTolerance custom)
                custom.ToleranceValue = CurrentCertificate.CustomerTolerances?.RepeatabilityPoints.ElementAtOrDefault(position - 1)?.Tolerance?.Actual;
            for (var i = 1; i <= numberOfReadings; i++)
            {
                var reading = new ReadingItem(this, i);
                reading.AttachToParent();
                _readings.Add(reading);
            }
            Restore();
            IsInitializing = false;
        }

        public TestLoad TestLoad { get; }

        public IList<ReadingItem> Readings => _readings;

        public ComplexToleranceReadingBase ToleranceReading { get; }

        public override List<BaseValidatingViewModel> Children => _readings.Cast<BaseValidatingViewModel>().ToList();

        public override void Restore()
        {
            var test = CurrentCertificate.Repeatability.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
                return;
            foreach (var reading in _readings)
            {
                var stored = test.Readings.FirstOrDefault(x => x.TestPoint == reading.TestPoint);
                var point = Option == Options.AsLeft ? stored?.AsLeft : stored?.AsFound;
                if (point?.Value?.Actual != null)
                    reading.Reading = point.Value.Actual.Value;
                if (point != null)
                    reading.NotPerformed = point.NotPerformed;
            }
        }

        /// <summary> The readings and the result go into the certificate's test at the screen's position (as found written anew). </summary>
        public override void Save()
        {
            var tests = CurrentCertificate.Repeatability.Tests;
            var test = tests.FirstOrDefault(x => x.Order == Position);
            if (test == null || Option == Options.AsFound)
            {
                tests.RemoveAll(x => x.Order == Position);
                test = ToleranceReading.CreateTest();
                test.Order = Position;
                tests.Add(test);
            }
            ToleranceReading.ToRepeatabilityTest(test, CurrentCertificate.GetRequiredWeighingAccuracies(), CurrentCertificate.SmallestNetWeight?.Actual);
            // A limit the technician entered (customer annex) is the certificate's, which the other stage and a resume read.
            if (ToleranceReading.ToleranceComponent is Models.Tolerance.CustomTolerance custom)
            {
                var points = CurrentCertificate.CustomerTolerances.RepeatabilityPoints;
                while (points.Count < Position)
                    points.Add(new CustomerToleranceRepeatabilityPoint());
                (points[Position - 1].TestLoad, points[Position - 1].Tolerance) = (TestLoad.Load, custom.ToleranceValue);
            }
        }
    }
}
