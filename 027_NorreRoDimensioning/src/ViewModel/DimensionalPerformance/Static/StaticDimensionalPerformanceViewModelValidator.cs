/*
 * Binds the shared performance procedure validator to the static screen model.
 */
namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Static
{
	public class StaticDimensionalPerformanceViewModelValidator :
		BasePerformanceTestProcedureViewModelValidator<StaticDimensionalPerformanceViewModel>
	{
	}
}
