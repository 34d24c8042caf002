using NorreRo.Core.Common;

namespace NorreRo.Dimensioning.ViewModel
{
    /// <summary>
    /// Reuses the base reading rules; a reading marked not performed (its field disabled) is not checked.
    /// </summary>
    public class OptionalDimensionReadingViewModelValidator : DimensionReadingViewModelValidator<OptionalDimensionReadingViewModel>
    {
        public OptionalDimensionReadingViewModelValidator()
        {
        }

        protected override bool PreValidate(FluentValidation.ValidationContext<OptionalDimensionReadingViewModel> context, FluentValidation.Results.ValidationResult result) =>
            !context.InstanceToValidate.ReadingNotPerformed;
    }
}
