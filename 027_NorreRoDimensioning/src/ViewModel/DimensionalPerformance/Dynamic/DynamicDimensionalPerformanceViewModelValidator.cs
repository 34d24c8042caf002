/*
 * Binds the shared performance procedure validator to the dynamic screen model.
 */
namespace NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Dynamic
{
	public class DynamicDimensionalPerformanceViewModelValidator :
		BasePerformanceTestProcedureViewModelValidator<DynamicDimensionalPerformanceViewModel>
	{
	}
}
