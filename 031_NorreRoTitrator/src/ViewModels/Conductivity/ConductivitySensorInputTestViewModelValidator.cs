/*
 * Validates the conductivity test view model with the titrator test validator's rules unchanged.
 */
namespace NorreRo.Titrator.ViewModels.Conductivity
{
    public class ConductivitySensorInputTestViewModelValidator : TitratorTestValidator<ConductivitySensorInputTestViewModel>
    {
    }
}
