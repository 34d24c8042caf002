/*
 * Models a dimension reading that the user may mark as not performed. The flag is stored here, and
 * each change to it raises a property change and recomputes the base class's calculated fields.
 * While it is set, Status reports Na instead of the base result. ToModel passes the reading's
 * state to a caller-supplied creator, sending the flag inverted.
 */
using System;
using System.Windows;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel
{
    public class OptionalDimensionReadingViewModel : DimensionReadingViewModel
    {
        private bool testPointNotPerformed;

        public static OptionalDimensionReadingViewModel InitializeReading(BaseValidatingViewModel parentListener, double testValue,
            double tolerance, string unitOfMeasure, Reading readingModel, double readability, bool readingNotPerformed)
        {
            // The readability is used as both the increment and the decrement step.
            var viewModel = new OptionalDimensionReadingViewModel(parentListener, readingModel.ReadingValue, readingModel.ReadingValue.Format, testValue,
                tolerance, readingModel.Deviation.Format, readability, readability, unitOfMeasure, readingNotPerformed);
            // Registered only after construction, so the parent listens for validity changes from
            // this point on.
            viewModel.AddIsValidListener(parentListener);
            return viewModel;
        }

        private OptionalDimensionReadingViewModel(BaseValidatingViewModel parentListener, double? readingValue, string readingFormatString,
            double testValue, double tolerance, string deviationFormatString, double increment, double decrement, string unitOfMeasure,
            bool readingNotPerformed) : base(parentListener, readingValue, readingFormatString, testValue, tolerance, deviationFormatString, increment, decrement, unitOfMeasure)
        {
            // Assigning through the property also runs RefreshCalculatedFields, once the base
            // constructor has finished.
            ReadingNotPerformed = readingNotPerformed;
        }

        public bool ReadingNotPerformed
        {
            get => testPointNotPerformed;
            set
            {
                testPointNotPerformed = value;
                RaisePropertyChanged();
                // Refreshing after the change keeps values derived from the reading in step with
                // the new flag.
                RefreshCalculatedFields();
            }
        }

        public override IndicationResult Status
        {
            get
            {
                if (ReadingNotPerformed)
                {
                    return IndicationResult.Na;
                }
                else
                {
                    return base.Status;
                }
            }
        }

        public OptionalReading ToModel(Func<string, double, double, IndicationResult, bool, OptionalReading> creator) => 
            creator(ReadingFormatString, Reading.GetValueOrDefault(), Deviation, Status, !ReadingNotPerformed);
    }
}
