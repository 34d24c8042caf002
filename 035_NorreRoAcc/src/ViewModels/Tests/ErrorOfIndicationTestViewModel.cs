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
    /// An error of indication test: one row per test point (load, tare, indication), each judged by
    /// the tolerance the annex gives its load; saved as the certificate's error of indication test
    /// (the readings of the screen's stage, as found or as left).
    /// </summary>
    public class ErrorOfIndicationTestViewModel : AccBaseTestViewModel
    {
        /// <summary> What the load order rules compare of two rows. </summary>
        public interface IReadingItem
        {
            double? Tare { get; }
            double TestLoad { get; }
        }

        /// <summary> A test point: its load (and tare), the indication entered, its deviation and verdict. </summary>
        public class ReadingItem : AccWeighingReadingViewModel<ErrorOfIndicationTestViewModel>, IReadingItem
        {
            private double _testLoad;
            private double? _tare;
            private bool _notPerformed;
            private double? _cmv;

            public ReadingItem(ErrorOfIndicationTestViewModel testViewModel, int index, TestLoad load) : base(testViewModel)
            {
                Index = index;
                _testLoad = load.Load.GetValueOrDefault();
                _tare = load.Tare;
                Min = load.Min;
                Max = load.Max;
                IsLocked = load.IsLocked;
                WeightsSelectedForTest = new List<WeightEquipment>();
                ToleranceComponent = Proxy.Current.Get<IToleranceProvider>().GetToleranceComponent(CurrentCertificate, null, null, () => Deviation.HasValue ? Math.Abs(Deviation.Value) : null, null,
                    load, TestType.ErrorOfIndication, CurrentCertificate.SelectedToleranceAnnex.HasFlag(ToleranceType.Customer), false, TestPoint);
                if (ToleranceComponent is CustomTolerance custom)
                    custom.ToleranceValue = CurrentCertificate.CustomerTolerances?.ErrorOfIndicationPoints.FirstOrDefault(x => x.TestPoint == TestPoint)?.Tolerance?.Actual;
                ReadingUpdated(_testLoad, _tare.GetValueOrDefault());
                HasReading = false;
            }

            /// <summary> The row's place in the test (0-based). </summary>
            public int Index { get; }

            public int TestPoint => Index + 1;

            public double? Min { get; }

            public double? Max { get; }

            /// <summary> The load is the as-found one and may not change. </summary>
            public bool IsLocked { get; }

            public double TestLoad
            {
                get => _testLoad;
                set
                {
                    _testLoad = value;
                    RaisePropertyChanged(() => TestLoad);
                    ToleranceComponent.UpdateTestLoad(value, TestPoint);
                    UpdateResult();
                }
            }

            public double? Tare
            {
                get => _tare;
                set { _tare = value; RaisePropertyChanged(() => Tare); }
            }

            /// <summary> The calibrated mass value of the weights on the load receptor. </summary>
            public double? Cmv
            {
                get => _cmv;
                set { _cmv = value; RaisePropertyChanged(() => Cmv); RaisePropertyChanged(() => CmvIsValid); }
            }

            public bool CmvIsValid => Cmv.HasValue && Cmv > 0;

            public bool NotPerformed
            {
                get => _notPerformed;
                set { _notPerformed = value; RaisePropertyChanged(() => NotPerformed); UpdateResult(); }
            }

            /// <summary> The point lies on the decreasing half of the test (loads taken off). </summary>
            public bool IsDecreasing { get; set; }

            /// <summary> The return to zero at the end of a decreasing series. </summary>
            public bool IsSecondZero => IsDecreasing && TestLoad.AlmostEqual(0);

            public bool UseSubstitutionMethod => CurrentCertificate.UseSubstitutionMethod;

            public List<WeightEquipment> WeightsSelectedForTest { get; }

            /// <summary> The weights that make up the load are chosen per point. </summary>
            public bool ShowWeightSelector => WeightsSelectedForTest.Count > 0;

            public string UnitOfMeasure => CurrentCertificate.Device.UnitOfMeasure;

            public ToleranceBase ToleranceComponent { get; }

            /// <summary> The indication less the load (the calibrated mass value when one is used). </summary>
            public double? Deviation => Indication.HasValue ? Indication.Value - (CurrentCertificate.UseCmv && Cmv.HasValue ? Cmv.Value : TestLoad) : null;

            public IndicationResult Result => NotPerformed || !Indication.HasValue ? IndicationResult.Na : ToleranceComponent.ToleranceDeviationResult;

            public void Load(ErrorOfIndicationReadingPoint point)
            {
                if (point?.Value?.Actual == null)
                    return;
                Reading = point.Value.Actual.Value;
            }

            protected override void OnReadingChanged() => UpdateResult();

            private void UpdateResult()
            {
                ToleranceComponent.UpdateTolerance();
                RaisePropertyChanged(() => Deviation);
                RaisePropertyChanged(() => Result);
            }
        }

        private readonly List<ReadingItem> _readings = new List<ReadingItem>();

        public ErrorOfIndicationTestViewModel(AccBaseTestRunViewModel baseViewModel, int position, IList<TestLoad> loads) : base(baseViewModel, position)
        {
            IsInitializing = true;
            for (var i = 0; i < loads.Count; i++)
            {
                var reading = CreateReading(i, loads[i]);
                reading.AttachToParent();
                _readings.Add(reading);
            }
            Restore();
            IsInitializing = false;
        }

        public IList<ReadingItem> Readings => _readings;

        public double MaxCapacity => CurrentCertificate.Device.GetMaxCapacity();

        public override List<BaseValidatingViewModel> Children => _readings.Cast<BaseValidatingViewModel>().ToList();

        public override bool IsValid => base.IsValid && _readings.All(x => x.IsValid);

        /// <summary> The worst verdict of the points read. </summary>
        public IndicationResult Result =>
            _readings.Any(x => x.Result == IndicationResult.Fail) ? IndicationResult.Fail
            : _readings.Any(x => x.Result == IndicationResult.Pass) ? IndicationResult.Pass : IndicationResult.Na;

        protected virtual ReadingItem CreateReading(int index, TestLoad load) => new ReadingItem(this, index, load);

        protected virtual ErrorOfIndicationTest CreateTest() => new GwpErrorOfIndicationTest();

        protected virtual ErrorOfIndicationReading CreateReadingModel() => new ToleraceErrorOfIndicationReading();

        protected virtual ErrorOfIndicationReadingPoint CreatePoint(ReadingItem reading) =>
            new ToleranceErrorOfIndicationReadingPoint { ToleranceResult = reading.Result };

        /// <summary> The stage's readings of an earlier visit come back into the rows. </summary>
        public override void Restore()
        {
            var test = CurrentCertificate.ErrorOfIndication.Tests.FirstOrDefault(x => x.Order == Position);
            if (test == null)
                return;
            foreach (var reading in _readings)
            {
                var stored = test.Readings.FirstOrDefault(x => x.TestPoint == reading.TestPoint);
                if (stored == null)
                    continue;
                // The row's load, tare, calibrated mass value and not performed mark as Save stored them (without
                // calibrated mass values the stored one is the nominal load, which the row's load keeps).
                reading.TestLoad = stored.TestLoad?.Actual ?? reading.TestLoad;
                reading.Tare = stored.Tare?.Actual;
                reading.Cmv = CurrentCertificate.UseCmv ? stored.Cmv?.Actual : null;
                reading.NotPerformed = stored.DecreasingMeasurementNotPerformed ?? false;
                reading.Load(Option == Options.AsLeft ? stored.AsLeft : stored.AsFound);
            }
        }

        /// <summary>
        /// The rows go into the certificate's test at the screen's position: as found the test is
        /// written anew, as left its readings take the as-left points.
        /// </summary>
        public override void Save()
        {
            var tests = CurrentCertificate.ErrorOfIndication.Tests;
            var test = tests.FirstOrDefault(x => x.Order == Position);
            if (test == null || Option == Options.AsFound)
            {
                tests.Remove(test);
                test = CreateTest();
                test.Order = Position;
                tests.Add(test);
            }

            foreach (var reading in _readings)
            {
                var stored = test.Readings.FirstOrDefault(x => x.TestPoint == reading.TestPoint);
                if (stored == null)
                {
                    test.Readings.Add(stored = CreateReadingModel());
                    stored.TestPoint = reading.TestPoint;
                }
                stored.TestLoad = reading.TestLoad;
                stored.Tare = reading.Tare;
                // Without a calibrated mass value (no weights selected) the reference is the nominal load.
                stored.Cmv = reading.Cmv ?? reading.TestLoad;
                stored.IsDecreasing = reading.IsDecreasing;
                stored.WeightsSelectedForTest = reading.WeightsSelectedForTest;
                if (stored is ToleraceErrorOfIndicationReading withTolerance)
                {
                    withTolerance.Tolerance = reading.ToleranceComponent.ActualTolerance;
                    withTolerance.ToleranceType = reading.ToleranceComponent.Type.ToString();
                }
                // A limit the technician entered (customer annex) is the certificate's, which the other stage and a resume read.
                if (reading.ToleranceComponent is CustomTolerance)
                {
                    var points = CurrentCertificate.CustomerTolerances.ErrorOfIndicationPoints;
                    var given = points.FirstOrDefault(x => x.TestPoint == reading.TestPoint);
                    if (given == null)
                        points.Add(given = new CustomerToleranceErrorOfIndicationPoint { TestPoint = reading.TestPoint });
                    (given.TestLoad, given.Tare, given.Tolerance) = (reading.TestLoad, reading.Tare, reading.ToleranceComponent.ToleranceValue);
                }

                // Every row stores its point (the model reads a side of each reading), a row not performed or left
                // empty without an indication; a row not performed marks its reading with the model's flag.
                stored.DecreasingMeasurementNotPerformed = reading.NotPerformed;
                var point = CreatePoint(reading);
                point.Readability = reading.Readability;
                if (!reading.NotPerformed && reading.Indication.HasValue)
                {
                    point.Value = reading.Indication;
                    point.Deviation = reading.Deviation;
                    point.ConfirmTime = DateTimeOffset.Now;
                }
                if (Option == Options.AsLeft) stored.AsLeft = point;
                else stored.AsFound = point;
            }
        }
    }
}
