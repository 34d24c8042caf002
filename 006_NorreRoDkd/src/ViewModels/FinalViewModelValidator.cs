/*
 * Checks a FinalViewModel with FluentValidation rules, each reporting a message key when it fails.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// FinalViewModel validator
    /// </summary>
    public class FinalViewModelValidator : MiraCalBaseValidator<FinalViewModel>
    {
        public FinalViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .WithMessage("TemperatureFieldsRequireVerification");

            // Passes only when the value lies within the model's own minimum and maximum,
            // inclusive; with 20 and 30, 30 passes and 30.1 fails.
            RuleFor(x => x.ActualTemperature)
                .Must((x, coef) => coef >= x.MinTemperature && coef <= x.MaxTemperature)
                .WithMessage("TemperatureOutsideRange");

            // The window runs from midnight ten days ago up to the current time, both read when
            // the constructor runs.
            RuleFor(x => x.CalibrationDate)
                .InclusiveBetween(DateTime.Now.Date.AddDays(-10), DateTime.Now)
                .When(x => x.CalibrationDateEnabled)
                .WithMessage("CalibrationDateRange");

            RuleFor(x => x.AsFoundCalibrationDate)
                .InclusiveBetween(DateTime.Now.Date.AddDays(-10), DateTime.Now)
                .When(x => x.CalibrationDateEnabled)
                .WithMessage("CalibrationDateRange");

            // Text of up to 25 characters passes, and the limit applies only when
            // SetNextCalibration is true.
            RuleFor(x => x.NextCalibrationText)
                .Length(0, 25).When(x => x.SetNextCalibration)
                .WithMessage("NextCalibrationTextLength");
        }
    }
}
