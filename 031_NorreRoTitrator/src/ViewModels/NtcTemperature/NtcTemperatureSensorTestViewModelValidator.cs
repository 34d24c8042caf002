/*
 * Validates the NTC sensor test view model with the inherited TitratorTestValidator rules only.
 */
namespace NorreRo.Titrator.ViewModels.NtcTemperature
{
    public class NtcTemperatureSensorTestViewModelValidator : TitratorTestValidator<NtcTemperatureSensorTestViewModel>
    {
        public NtcTemperatureSensorTestViewModelValidator()
        {
        }
    }
}
