/*
 * Holds one dimension reading against a test value, derives its signed and absolute deviation,
 * rounds the absolute deviation to the decimal count of the deviation format, and grades it
 * against the tolerance as pass, warn or fail. Setting Reading raises change notifications for
 * itself and for every derived property, so bindings stay in step. Error and message updates are
 * forwarded to the parent given at construction through delegates captured once. InitializeReading
 * builds an instance from a Reading model and registers the parent as a validity listener. The
 * validator requires a reading and keeps it within the range constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel
{
    public class DimensionReadingViewModel : BaseValidatingViewModel
    {
        #region Constructors

        /// <summary>
        /// Reading is assigned last because its setter raises notifications for Status and the
        /// deviation properties, which read TestValue, Tolerance and the digit count set above.
        /// </summary>
        protected DimensionReadingViewModel(BaseValidatingViewModel parentListener, double? readingValue, string readingFormatString, double testValue,
            double tolerance, string deviationFormatString, double increment, double decrement, string unitOfMeasure)
        {
            // Bound once here, so later parent-update calls always go to this parent instance.
            updateParentMessages = parentListener.UpdateParentMessages;
            updateParentErrors = parentListener.UpdateParentErrors;

            Tolerance = tolerance;

            Increment = increment;
            Decrement = decrement;

            DeviationFormatString = deviationFormatString;
            // The digit count comes from the smallest value the deviation format can show, and it
            // fixes the rounding used by RoundedAbsDeviation.
            deviationDecimalDigitsCount = deviationFormatString.GetMinValueFromStringFormat().GetFullDecimalCount();

            ReadingFormatString = readingFormatString;

            TestValue = testValue;

            UnitOfMeasure = unitOfMeasure;

            Reading = readingValue;
        }

        /// <summary>
        /// Inclusive bounds checked by the validator with almost-equal comparisons, so values a
        /// rounding hair outside them still pass.
        /// </summary>
        public const double ReadingMinValue = 0.001;
        public const double ReadingMaxValue = 9999.0;

        public static DimensionReadingViewModel InitializeReading(BaseValidatingViewModel parentListener, double testValue, double tolerance,
            string unitOfMeasure, Reading readingModel, double readability)
        {
            // Readability is passed as both Increment and Decrement, so steps up and down are the
            // same size.
            var readingViewModel = new DimensionReadingViewModel(parentListener, readingModel.ReadingValue, readingModel.ReadingValue.Format, testValue, tolerance,
                readingModel.Deviation.Format, readability, readability, unitOfMeasure);

            readingViewModel.AddIsValidListener(parentListener);

            return readingViewModel;
        }

        #endregion Constructors

        #region Public Properties

        public double AbsDeviation => Math.Abs(Deviation);

        public double Decrement { get; private set; }

        /// <summary>
        /// A null reading counts as 0, so with TestValue 10 and no reading Deviation is -10.
        /// </summary>
        public double Deviation => Reading.GetValueOrDefault() - TestValue;

        public string DeviationFormatString { get; }

        public double Increment { get; private set; }

        public double? Reading
        {
            get => reading;
            set
            {
                reading = value;

                RaisePropertyChanged();
                RefreshCalculatedFields();
            }
        }

        public string ReadingFormatString { get; }

        /// <summary>
        /// Status compares this rounded value, not the raw deviation, so the grade matches the
        /// displayed digits.
        /// </summary>
        public double RoundedAbsDeviation => AbsDeviation.RoundTo(deviationDecimalDigitsCount);

        public virtual IndicationResult Status
        {
            get
            {
                // A negative result (tolerance below the deviation) fails, an almost-equal one
                // warns, and anything else passes; with tolerance 0.5, a rounded deviation of 0.6
                // fails, 0.5 warns and 0.4 passes. A null tolerance counts as 0.
                var result = Tolerance.GetValueOrDefault().AlmostCompare(RoundedAbsDeviation);
                if (result < 0)
                {
                    return IndicationResult.Fail;
                }

                return result == 0 ? IndicationResult.Warn : IndicationResult.Pass;
            }
        }

        public double TestValue { get; private set; }

        public double? Tolerance { get; }

        public string UnitOfMeasure { get; private set; }

        #endregion Public Properties

        #region Methods

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// The creator receives the reading format, the reading (0 when empty), the signed
        /// deviation and the current status, in that order.
        /// </summary>
        public virtual TP ToModel<TP>(Func<string, double, double, IndicationResult, TP> creator)
        {
            return creator(ReadingFormatString, Reading.GetValueOrDefault(), Deviation, Status);
        }

        public override void UpdateParentErrors()
        {
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        /// <summary>
        /// TestValue is set before Reading, so the setter's refresh sees the new value and the
        /// deviation becomes zero.
        /// </summary>
        public virtual void UpdateTestValue(double testValue)
        {
            TestValue = testValue;
            Reading = testValue;
        }

        /// <summary>
        /// Virtual so derived readings can notify extra computed properties; Status is raised after
        /// the values it depends on.
        /// </summary>
        protected virtual void RefreshCalculatedFields()
        {
            RaisePropertyChanged(nameof(Deviation));
            RaisePropertyChanged(nameof(AbsDeviation));
            RaisePropertyChanged(nameof(RoundedAbsDeviation));
            RaisePropertyChanged(nameof(Status));
        }

        #endregion Methods

        #region Fields

        private readonly int deviationDecimalDigitsCount;

        private readonly Action updateParentErrors;

        private readonly Action updateParentMessages;

        private double? reading;

        #endregion Fields
    }

    /// <summary>
    /// The range rule passes a null reading, so an empty reading yields only the empty-reading
    /// message and not the range message as well.
    /// </summary>
    public abstract class DimensionReadingViewModelValidator<T> : BaseValidator<T> where T : DimensionReadingViewModel
    {
        #region Constructors

        protected DimensionReadingViewModelValidator()
        {
            RuleFor(x => x.Reading)
                .Must(p => p.HasValue)
                .WithMessage("ReadingCannotBeEmptyValidation")
                .Must(p =>
                    !p.HasValue ||
                    (p.GreaterThanOrAlmostEqual(DimensionReadingViewModel.ReadingMinValue) &&
                    p.LessThanOrAlmostEqual(DimensionReadingViewModel.ReadingMaxValue)))
                .WithMessage("ReadingValueMustBeWithingAllowedRangeValidation");
        }

        #endregion Constructors
    }
}
