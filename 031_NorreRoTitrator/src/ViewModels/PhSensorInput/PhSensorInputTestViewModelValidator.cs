/*
 * Validates the pH sensor input test with the inherited TitratorTestValidator rules only.
 */
namespace NorreRo.Titrator.ViewModels.PhSensorInput
{
    public class PhSensorInputTestViewModelValidator
        : TitratorTestValidator<PhSensorInputTestViewModel>
    {
    }
}
