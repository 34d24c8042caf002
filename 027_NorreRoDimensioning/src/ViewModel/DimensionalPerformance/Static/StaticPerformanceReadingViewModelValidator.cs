/*
 * Binds the base validator to the static performance reading, adding no rules.
 */
using NorreRo.Core.Common;

namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Static
{
	public class StaticPerformanceReadingViewModelValidator : BaseValidator<StaticPerformanceReadingViewModel>
	{
	}
}
