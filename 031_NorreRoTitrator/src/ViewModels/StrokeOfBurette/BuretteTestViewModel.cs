/*
 * Runs one stroke-of-burette test point, with one row per repeated reading taken from the stored
 * model. Each row gets RefreshCalculations as a callback, so any edit raises the averages and the
 * overall Result again. The averages are worked out across all rows on every read. Pass or fail
 * depends on the absolute mean deviation, rounded to the tolerance format's digits, compared
 * against the tolerance. Save writes a summary built from the averages and then each row's model.
 */
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace NorreRo.Titrator.ViewModels.StrokeOfBurette
{
    public class BuretteTestViewModel : TitratorBaseTestViewModel
    {
        /// <summary>
        /// Derived from the tolerance format in the constructor; Result uses it for rounding.
        /// </summary>
        private readonly int _absDeviationDecimalDigistCount;
        /// <summary>
        /// Kept so Save can write the summary and the row values back to the same model object.
        /// </summary>
        private readonly BuretteReadingsTestPoint _testProcedure;

        /// <summary>
        /// One stroke test point: a row per repeated reading of the pass, judged together.
        /// </summary>
        public BuretteTestViewModel(Tests.BuretteTestRunBaseViewModel baseViewModel, bool isAsLeftTest, BuretteReadingsTestPoint testPoint)
            : base(baseViewModel, testPoint.TestPointOrder, isAsLeftTest)
        {
            _testProcedure = testPoint;
            StrokeValue = testPoint.Stroke;
            StrokeValueFormatString = testPoint.Stroke?.Format;
            Tolerance = testPoint.Tolerance;
            ToleranceFormatString = testPoint.Tolerance?.Format;
            CalculationsFormatString = testPoint.CalculationsFormatString;
            // The rounding precision follows the tolerance format. For example, a format with
            // three decimals makes Result round the deviation to 0.001.
            _absDeviationDecimalDigistCount = ToleranceFormatString.GetMinValueFromStringFormat().GetFullDecimalCount();
            // Rows are ordered by TestPointOrder. The direct cast throws InvalidCastException if a
            // stored reading is not a BuretteTestPointReading.
            Readings = new ObservableCollection<BuretteReading>(testPoint.Readings.OrderBy(x => x.TestPointOrder).Select(x =>
            {
                var reading = (BuretteTestPointReading)(isAsLeftTest ? x.AsLeftReading : x.AsFoundReading);
                return new BuretteReading(this, x.TestPointOrder, x.TestPointValue, x.TestPointValue.Format, reading.ReadingValue,
                    reading.MaximalValue, Tolerance, ToleranceFormatString, reading.ReadingValue.Format, x.UnitOfMeasure, RefreshCalculations);
            }));
        }

        public ObservableCollection<BuretteReading> Readings
        {
            get; set;
        }

        public string CalculationsFormatString
        {
            get;
            private set;
        }

        public double StrokeValue
        {
            get;
            private set;
        }

        public string StrokeValueFormatString
        {
            get;
            private set;
        }

        public double ZeroPointAverage
        {
            get
            {
                // A missing reading counts as zero in the average. With no rows, Average throws
                // InvalidOperationException.
                return Readings.Average(x => x.Reading.GetValueOrDefault());
            }
        }

        public double MaximalValueAverage
        {
            get
            {
                // The same rules as the zero-point average apply, using each row's maximal value.
                return Readings.Average(x => x.MaximalValue.GetValueOrDefault());
            }
        }

        public double ActualValueAverage
        {
            get
            {
                return Readings.Average(x => x.ActualValue);
            }
        }

        public double DeviationAverage
        {
            get
            {
                // Signed deviations can cancel: +0.01 and -0.01 average to 0.
                return Readings.Average(x => x.Deviation);
            }
        }

        public double AbsAverageDeviation
        {
            get
            {
                return Math.Abs(DeviationAverage);
            }
        }

        public double SetValue
        {
            get
            {
                // Taken from the first row, so the test point needs at least one reading or First
                // throws.
                return Readings.First().TestValue;
            }
        }

        public string SetValueFormatString
        {
            get
            {
                return Readings.First().TestValueFormatString;
            }
        }

        public double Tolerance
        {
            get; private set;
        }

        public string ToleranceFormatString
        {
            get;
            private set;
        }

        public virtual IndicationResult Result
        {
            get
            {
                // Example: a tolerance of 0.02 against an absolute average deviation of 0.015
                // passes. An absolute average deviation of 0.025 compares above the tolerance and
                // fails.
                return Tolerance.AlmostCompare(AbsAverageDeviation.RoundTo(_absDeviationDecimalDigistCount)) < 0 ? IndicationResult.Fail : IndicationResult.Pass;
            }
        }

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // A null Readings gives an empty child list instead of throwing.
                return Readings != null ? Readings.Cast<BaseValidatingViewModel>().ToList() : new List<BaseValidatingViewModel>();
            }
        }

        public override void Save()
        {
            // The summary is written first; then each row updates its own entry for the as-left or
            // as-found slot.
            _testProcedure.UpdateSummaryValues(IsAsLeftTest, ToSummaryModel());
            foreach (var item in Readings)
            {
                _testProcedure.UpdateValues(IsAsLeftTest, item.ToModel());
            }
        }

        BuretteTestPointSummary ToSummaryModel()
        {
            // Uses the device's summary settings Factor, falling back to 0 when there are no
            // settings, and converts it from decimal to double for the summary model.
            var stroke = BuretteSummaryTestViewModel.GetSummarySettings(CurrentCertificate.Device)?.Factor ?? 0;
            return new BuretteTestPointSummary(ZeroPointAverage, MaximalValueAverage, DeviationAverage, ActualValueAverage, decimal.ToDouble(stroke), CalculationsFormatString, Result);
        }

        /// <summary>
        /// Called by every row when it changes; it raises every value that depends on the rows
        /// together.
        /// </summary>
        private void RefreshCalculations()
        {
            RaisePropertyChanged(() => ZeroPointAverage);
            RaisePropertyChanged(() => MaximalValueAverage);
            RaisePropertyChanged(() => ActualValueAverage);
            RaisePropertyChanged(() => DeviationAverage);
            RaisePropertyChanged(() => AbsAverageDeviation);
            RaisePropertyChanged(() => Result);
        }
    }

    public class BuretteTestViewModelValidator : TitratorTestValidator<BuretteTestViewModel>
    {
        public BuretteTestViewModelValidator()
        {
        }
    }
}
