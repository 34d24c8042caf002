/*
 * Validates the generator current test with only the inherited TitratorTestValidator rules.
 */
namespace NorreRo.Titrator.ViewModels.GeneratorCurrent
{
	public class GeneratorCurrentTestViewModelValidator : TitratorTestValidator<GeneratorCurrentTestViewModel>
	{
		public GeneratorCurrentTestViewModelValidator()
        {
		}
	}
}
