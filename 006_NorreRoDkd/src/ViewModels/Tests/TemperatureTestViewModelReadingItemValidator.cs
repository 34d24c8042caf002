/*
 * Checks one temperature test reading row. Its test point must lie inside the row's own test-point
 * minimum and maximum, and its as-found reading inside the row's minimum and maximum, both ends
 * inclusive.
 */
using FluentValidation;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class TemperatureTestViewModelReadingItemValidator : DkdReadingValidator<TemperatureTestViewModel.ReadingItem, TemperatureTestViewModel>
    {
        public TemperatureTestViewModelReadingItemValidator()
        {
            RuleFor(x => x.TestPoint).Must((x, l) => l >= x.TestPointMinimum && l <= x.TestPointMaximum).WithMessage("TestLoadOutsideRange");
            RuleFor(x => x.AsFoundReading).Must((x, l) => l >= x.Minimum && l <= x.Maximum).WithMessage("ReadingOutsideRange");
        }
    }
}
