using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.Acc.Models;
using NorreRo.Acc.Models.Tolerance;
using NorreRo.Core;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace NorreRo.Acc.ViewModels.Tests
{
    /// <summary>
    /// An eccentricity test: the load read at each position of the load receptor (the centre
    /// first); the largest deviation of a position from the centre is judged by the tolerance the
    /// annex gives the load.
    /// </summary>
    public class EccentricityTestViewModel : AccBaseTestViewModel
    {
        private const int DefaultPositions = 5;

        /// <summary> The indication at one position. </summary>
        public class ReadingItem : AccWeighingReadingViewModel<EccentricityTestViewModel>
        {
            public ReadingItem(EccentricityTestViewModel testViewModel, int testPoint) : base(testViewModel)
            {
                TestPoint = testPoint;
                ReadingUpdated(testViewModel.TestLoad);
                HasReading = false;
            }

            /// <summary> The position (1 is the centre). </summary>
            public int TestPoint { get; }

            /// <summary> The indication less the centre's indication. </summary>
            public double? Deviation
            {
                get
                {
                    var centre = TestViewModel.Readings.FirstOrDefault()?.Indication;
                    return Indication.HasValue && centre.HasValue ? Indication - centre : null;
                }
            }

            /// <summary> The indication less the load. </summary>
            public double? DeviationFromLoad => Indication.HasValue ? Indication - TestViewModel.TestLoad : null;

            protected override void OnReadingChanged() => TestViewModel.UpdateMaximumDeviation();
        }

        private readonly List<ReadingItem> _readings = new List<ReadingItem>();
        private double? _maximumDeviation;

        public EccentricityTestViewModel(AccBaseTestRunViewModel baseViewModel, int position, TestLoad load) : base(baseViewModel, position)
        {
            IsInitializing = true;
            TestLoad = load.Load.GetValueOrDefault();
            ToleranceComponent = Proxy.Current.Get<IToleranceProvider>().GetToleranceComponent(CurrentCertificate, null, null, () => MaximumDeviation, null,
                load, TestType.Eccentricity, CurrentCertificate.SelectedToleranceAnnex.HasFlag(ToleranceType.Customer), false, position);
            if (ToleranceComponent is CustomTolerance custom)
                custom.ToleranceValue = CurrentCertificate.CustomerTolerances?.EccentricityTolerance?.Actual;
            for (var i = 1; i <= DefaultPositions; i++)
            {
                var reading = new ReadingItem(this, i);
                reading.AttachToParent();
                _readings.Add(reading);
            }
            Restore();
            IsInitializing = false;
        }

        public double TestLoad { get; }

        public IList<ReadingItem> Readings => _readings;

        public ToleranceBase ToleranceComponent { get; }

        /// <summary> The largest deviation of a position from the centre, in size. </summary>
        public double? MaximumDeviation
        {
            get => _maximumDeviation;
            private set { _maximumDeviation = value; RaisePropertyChanged(() => MaximumDeviation); }
        }

        public IndicationResult Result => MaximumDeviation.HasValue ? ToleranceComponent.ToleranceDeviationResult : IndicationResult.Na;

        public override List<BaseValidatingViewModel> Children => _readings.Cast<BaseValidatingViewModel>().ToList();

        public void UpdateMaximumDeviation()
        {
            var deviations = _readings.Skip(1).Where(x => x.Deviation.HasValue).Select(x => Math.Abs(x.Deviation.Value)).ToList();
            MaximumDeviation = deviations.Count > 0 ? deviations.Max() : null;
            ToleranceComponent.UpdateTolerance();
            RaisePropertyChanged(() => Result);
        }

        public override void Restore()
        {
            var test = CurrentCertificate.Eccentricity.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
                return;
            foreach (var reading in _readings)
            {
                var stored = test.Readings.FirstOrDefault(x => x.TestPoint == reading.TestPoint);
                var value = (Option == Options.AsLeft ? stored?.AsLeft : stored?.AsFound)?.Value?.Actual;
                if (value.HasValue)
                    reading.Reading = value.Value;
            }
        }

        /// <summary>
        /// The positions' indications and the test's largest deviation, tolerance and verdict go
        /// into the certificate's test at the screen's position (as found written anew).
        /// </summary>
        public override void Save()
        {
            var tests = CurrentCertificate.Eccentricity.Tests;
            var test = tests.FirstOrDefault(x => x.Order == Position) as ToleranceEccentricityTest;
            if (test == null || Option == Options.AsFound)
            {
                tests.RemoveAll(x => x.Order == Position);
                test = new ToleranceEccentricityTest { Order = Position, PlatterShape = CurrentCertificate.Device.EccentricitySettings?.PlatterShape ?? string.Empty };
                tests.Add(test);
            }
            // No weights are selected: the load's mass is its nominal value.
            test.TestLoad = test.Cmv = TestLoad;
            test.Tolerance = ToleranceComponent.ActualTolerance;
            test.ToleranceType = ToleranceComponent.Type.ToString();
            // A limit the technician entered (customer annex) is the certificate's, which the other stage and a resume read.
            if (ToleranceComponent is CustomTolerance)
                CurrentCertificate.CustomerTolerances.EccentricityTolerance = ToleranceComponent.ToleranceValue;
            foreach (var reading in _readings)
            {
                var stored = test.Readings.FirstOrDefault(x => x.TestPoint == reading.TestPoint);
                if (stored == null)
                    test.Readings.Add(stored = new EccentricityReading { TestPoint = reading.TestPoint });
                var point = reading.Indication.HasValue
                    ? new ToleranceEccentricityReadingPoint
                    {
                        Value = reading.Indication, Deviation = reading.Deviation, DeviationFromLoad = reading.DeviationFromLoad, ConfirmTime = DateTimeOffset.Now,
                        ToleranceResult = ToleranceComponent.ToleranceValue.HasValue && reading.Deviation.HasValue
                            ? (ToleranceComponent.ToleranceValue.Value.AlmostCompare(Math.Abs(reading.Deviation.Value)) >= 0 ? IndicationResult.Pass : IndicationResult.Fail)
                            : IndicationResult.Na,
                    }
                    : null;
                if (Option == Options.AsLeft) stored.AsLeft = point;
                else stored.AsFound = point;
            }
            var result = Result;
            if (Option == Options.AsLeft)
            {
                test.AsLeftMaxDeviation = test.AsLeftEurametMaxDeviation = MaximumDeviation;
                test.AsLeftActualTolerance = ToleranceComponent.ActualTolerance;
                test.AsLeftResult = test.AsLeftMaxDeviationResult = test.OverallAsLeftTestResult = result;
            }
            else
            {
                test.AsFoundMaxDeviation = test.AsFoundEurametMaxDeviation = MaximumDeviation;
                test.AsFoundActualTolerance = ToleranceComponent.ActualTolerance;
                test.AsFoundResult = test.AsFoundMaxDeviationResult = test.OverallAsFoundTestResult = result;
            }
        }
    }
}
