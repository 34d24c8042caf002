using System;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary>
    /// One reading row of a Titrator test: the entered reading against the test value, judged by
    /// its deviation (rounded to the reading's decimals) against the tolerance.
    /// </summary>
    public abstract class TitratorBaseReading : BaseReadingViewModel<TitratorBaseTestViewModel, ITitratorCertificate>
    {
        private double? _reading;

        protected TitratorBaseReading(TitratorBaseTestViewModel parentListener, int orderNbr, double testValue, string testValueFormatString,
            double? reading, double? tolerance, string toleranceFormatString, string readingFormatString, string unitOfMeasure)
            : base(parentListener)
        {
            OrderNbr = orderNbr;
            TestValue = testValue;
            TestValueFormatString = testValueFormatString;
            _reading = reading;
            DefaultReading = reading;
            Tolerance = tolerance;
            ToleranceFormatString = toleranceFormatString;
            ReadingFormatString = readingFormatString;
            UnitOfMeasure = unitOfMeasure;
            AbsDeviationDecimalDigistCount = readingFormatString.GetMinValueFromStringFormat().GetFullDecimalCount();
            AttachToParent();
        }

        public int OrderNbr { get; }
        public double TestValue { get; }
        public string TestValueFormatString { get; }
        public double? Tolerance { get; }
        public string ToleranceFormatString { get; }
        public string ReadingFormatString { get; }
        public string UnitOfMeasure { get; }

        /// <summary> The reading the row started with (the range checks compare an entry with it). </summary>
        public double? DefaultReading { get; }

        /// <summary> The decimals the deviation is rounded to before it is judged. </summary>
        public int AbsDeviationDecimalDigistCount { get; protected set; }

        public double? Reading
        {
            get { return _reading; }
            set
            {
                _reading = value;
                RaisePropertyChanged(() => Reading);
                RaiseAfterReadingChanged();
            }
        }

        /// <summary> Reading less test value (a missing reading counts as 0). </summary>
        public virtual double Deviation => Reading.GetValueOrDefault() - TestValue;

        public double AbsDeviation => Math.Abs(Deviation).RoundTo(AbsDeviationDecimalDigistCount);

        /// <summary> Fails when the rounded absolute deviation exceeds the tolerance; equal passes. </summary>
        public virtual IndicationResult Result =>
            Tolerance.GetValueOrDefault().AlmostCompare(AbsDeviation) < 0 ? IndicationResult.Fail : IndicationResult.Pass;

        /// <summary> Whether the row needs an entry before the test can be left. </summary>
        public virtual bool ReadingRequired()
        {
            return true;
        }

        /// <summary> The row as the model's reading of its pass. </summary>
        public virtual TestPointReading ToReadingModel()
        {
            return new TestPointReading(Reading, ReadingFormatString, Tolerance, ToleranceFormatString, Result, Deviation, ReadingFormatString);
        }

        protected virtual void RaiseAfterReadingChanged()
        {
            RaisePropertyChanged(() => Deviation);
            RaisePropertyChanged(() => AbsDeviation);
            RaisePropertyChanged(() => Result);
        }
    }
}
