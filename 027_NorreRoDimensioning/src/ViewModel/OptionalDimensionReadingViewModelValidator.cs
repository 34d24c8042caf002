using NorreRo.Core.Common;

namespace NorreRo.Dimensioning.ViewModel
{
    /// <summary>
    /// Reuses the base reading rules without adding anything for the not-performed case.
    /// </summary>
    public class OptionalDimensionReadingViewModelValidator : DimensionReadingViewModelValidator<OptionalDimensionReadingViewModel>
    {
        public OptionalDimensionReadingViewModelValidator()
        {
        }
    }
}
