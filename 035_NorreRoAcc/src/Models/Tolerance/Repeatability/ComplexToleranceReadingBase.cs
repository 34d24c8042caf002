using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace NorreRo.Acc.Models.Tolerance.Repeatability
{
    /// <summary> One reading of a repeatability test as its result needs it. </summary>
    public interface IRepeatabilityReadingValue
    {
        int TestPoint { get; }

        /// <summary> The indication; null until it is entered. </summary>
        double? Value { get; }

        /// <summary> The indication less the test load; null until the indication is entered. </summary>
        double? Deviation { get; }

        bool NotPerformed { get; }
    }

    /// <summary>
    /// The result of a repeatability test: the spread of its readings (the largest less the
    /// smallest deviation), their standard deviation, and the tolerance the annex gives the test
    /// load, which judges the spread. It is written to the certificate as the test's summary with
    /// its readings.
    /// </summary>
    public abstract class ComplexToleranceReadingBase : NotifyPropertyBase
    {
        protected readonly IAccCertificate _certificate;
        protected readonly TestLoad _testLoad;
        protected readonly int _testPoint;
        private IGeneralCalculations _calculations;
        private IToleranceProvider _toleranceProvider;
        private double? _maximumDeviation;
        private double _standardDeviation;

        protected ComplexToleranceReadingBase(IAccCertificate certificate, TestLoad testLoad, int testPoint)
        {
            _certificate = certificate;
            _testLoad = testLoad;
            _testPoint = testPoint;
            CertificateOption = certificate.CurrentOption;
            ToleranceComponent = InitializeToleranceComponent(certificate);
        }

        /// <summary> The readings of the test (the test screen's rows). </summary>
        public Func<IEnumerable<IRepeatabilityReadingValue>> ReadingsProvider { get; set; }

        public Options CertificateOption { get; }

        public double TestLoad => _testLoad?.Load ?? 0d;

        public ToleranceBase ToleranceComponent { get; protected set; }

        public virtual string ToleranceTranslationKey => "Tolerance";

        protected IGeneralCalculations Calculations => _calculations ??= Proxy.Current.Get<IGeneralCalculations>();

        protected IToleranceProvider TolepanceProvider => _toleranceProvider ??= Proxy.Current.Get<IToleranceProvider>();

        /// <summary> The readability of the test load, the step deviations are shown in. </summary>
        public double Readability => _certificate.Device.GetReadability(TestLoad);

        /// <summary> A standard deviation is shown one decimal finer than the readability. </summary>
        public double StandardDeviationReadability => Readability / 10;

        public string StandardDeviationFormatString => StandardDeviationReadability.GetFormatString();

        public virtual string MaximumDeviationFormatString => Readability.GetFormatString();

        public virtual bool ShowMaxDeviation => true;

        public virtual bool ShowMaxDeviationResult => ToleranceComponent != null;

        public virtual bool ShowStandartDeviationForManufacturer => false;

        /// <summary> The largest less the smallest deviation of the readings entered; null before two are. </summary>
        public double? MaximumDeviation
        {
            get => _maximumDeviation;
            private set { _maximumDeviation = value; RaisePropertyChanged(() => MaximumDeviation); }
        }

        public double StandardDeviation
        {
            get => _standardDeviation;
            private set { _standardDeviation = value; RaisePropertyChanged(() => StandardDeviation); }
        }

        /// <summary> The test's verdict: the spread (or the deviation the annex judges) against the tolerance. </summary>
        public IndicationResult Result => ToleranceComponent?.ToleranceDeviationResult ?? IndicationResult.Na;

        protected IEnumerable<IRepeatabilityReadingValue> GetReadings() => ReadingsProvider?.Invoke() ?? Enumerable.Empty<IRepeatabilityReadingValue>();

        private List<double> EnteredDeviations() =>
            GetReadings().Where(x => !x.NotPerformed && x.Deviation.HasValue).Select(x => x.Deviation.Value).ToList();

        /// <summary> A reading changed: the spread and the standard deviation follow it. </summary>
        public void UpdateDeviations()
        {
            var deviations = EnteredDeviations();
            MaximumDeviation = deviations.Count > 1 ? (deviations.Max() - deviations.Min()).RoundToNearest(Readability) : null;
            UpdateStandardDeviation();
            ToleranceComponent?.UpdateTolerance();
            RaisePropertyChanged(() => Result);
        }

        public virtual void UpdateStandardDeviation()
        {
            StandardDeviation = Calculations.GetStandardDeviation(EnteredDeviations());
        }

        /// <summary> The value the tolerance judges: the spread of the readings. </summary>
        protected virtual double? JudgedDeviation() => MaximumDeviation;

        protected virtual ToleranceBase InitializeToleranceComponent(IAccCertificate certificate) =>
            TolepanceProvider.GetToleranceComponent(certificate, UpdateStandardDeviation, UpdateDeviations, JudgedDeviation, () => StandardDeviation,
                _testLoad, TestType.Repeatability, false, false, _testPoint);

        public virtual RepeatabilityTest CreateTest() => new ToleranceRepeatabilityTest();

        /// <summary>
        /// Writes the test's readings of this stage and its summary (standard deviation, mean,
        /// spread, tolerance and verdicts) into the certificate's test.
        /// </summary>
        public virtual RepeatabilityTest ToRepeatabilityTest(RepeatabilityTest test, IEnumerable<double> requiredAccuracies, double? smallestNetWeight)
        {
            test ??= CreateTest();
            var asFound = CertificateOption == Options.AsFound;
            test.TestLoad = TestLoad;
            foreach (var reading in GetReadings())
            {
                var stored = test.Readings.FirstOrDefault(x => x.TestPoint == reading.TestPoint);
                if (stored == null)
                    test.Readings.Add(stored = new RepeatabilityReading { TestPoint = reading.TestPoint });
                // A reading left empty keeps the point's empty value (as the model creates it), not a missing one.
                var point = new RepeatabilityReadingPoint { Value = new NumberDisplay { Actual = reading.Value }, NotPerformed = reading.NotPerformed, ConfirmTime = DateTimeOffset.Now };
                if (asFound) stored.AsFound = point;
                else stored.AsLeft = point;
            }

            var values = GetReadings().Where(x => !x.NotPerformed && x.Value.HasValue).Select(x => x.Value.Value).ToList();
            NumberDisplay sd = StandardDeviation;
            sd.Format = StandardDeviationFormatString;
            NumberDisplay mean = values.Count > 0 ? values.Average() : (double?)null;
            if (asFound) { test.AsFoundSd = sd; test.AsFoundMeanValue = mean; }
            else { test.AsLeftSd = sd; test.AsLeftMeanValue = mean; }

            if (test is ToleranceRepeatabilityTest toleranceTest)
            {
                toleranceTest.Tolerance = ToleranceComponent?.ActualTolerance;
                var result = Result;
                NumberDisplay maximumDeviation = MaximumDeviation;
                if (asFound)
                {
                    toleranceTest.AsFoundMaxDeviation = maximumDeviation;
                    toleranceTest.AsFoundToleranceResult = toleranceTest.AsFoundResult = toleranceTest.OverallAsFoundTestResult = result;
                }
                else
                {
                    toleranceTest.AsLeftMaxDeviation = maximumDeviation;
                    toleranceTest.AsLeftToleranceResult = toleranceTest.AsLeftResult = toleranceTest.OverallAsLeftTestResult = result;
                }
            }
            return test;
        }
    }
}
