/*
 * Models one burette stroke reading: the actual value is MaximalValue minus the reading, and the
 * deviation is that actual value minus the test value. Changing MaximalValue notifies the view and
 * runs RaiseAfterReadingChanged, which announces the new ActualValue and then calls the owner's
 * callback. ToModel packs the same figures into a TestPoint for the certificate.
 */
using System;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.StrokeOfBurette
{
    public sealed class BuretteReading : TitratorBaseReading
    {
        private readonly Action _afterReadingsChanged;

        public BuretteReading(BuretteTestViewModel parentListener, int orderNbr, double testValue, string testValueFormatString, double zeroPointreading, double maximalValue, double tolerance, string toleranceFormatString, string readingFormatString, string unitOfMeasure, Action afterReadingsChanged) : base(parentListener, orderNbr, testValue, testValueFormatString, zeroPointreading, tolerance, toleranceFormatString, readingFormatString, unitOfMeasure)
        {
            MaximalValue = maximalValue;
            // Kept unchanged after construction; the validator checks later MaximalValue edits
            // against this value.
            DefaultMaximalValue = maximalValue;
            // Assigned after MaximalValue, so the setter's notification during construction finds
            // the field null and does not call back.
            _afterReadingsChanged = afterReadingsChanged;
        }

        public bool IsFirstReading => OrderNbr == 1;

        public double DefaultMaximalValue { get; private set; }

		#region public double? MaximalValue

		private double? _maximalValue;

		public double? MaximalValue
		{
			get { return _maximalValue; }
			set
			{
				_maximalValue = value;
				RaisePropertyChanged(() => MaximalValue);
				RaiseAfterReadingChanged();
			}
		}

		#endregion public double? MaximalValue

        /// <summary>
        /// Nulls count as zero: MaximalValue 10 and Reading 0.25 give 9.75, and an empty reading
        /// gives 10.
        /// </summary>
        public double ActualValue => MaximalValue.GetValueOrDefault() - Reading.GetValueOrDefault();

        public override double Deviation => ActualValue - TestValue;

	    public TestPoint ToModel()
		{
			return new TestPoint(OrderNbr, TestValue, TestValueFormatString, UnitOfMeasure,
				new BuretteTestPointReading(Reading, MaximalValue.GetValueOrDefault(), ActualValue, ReadingFormatString, Deviation, ToleranceFormatString));
		}

        protected override void RaiseAfterReadingChanged()
        {
            base.RaiseAfterReadingChanged();
            RaisePropertyChanged(() => ActualValue);
            _afterReadingsChanged?.Invoke();
        }
    }
}
