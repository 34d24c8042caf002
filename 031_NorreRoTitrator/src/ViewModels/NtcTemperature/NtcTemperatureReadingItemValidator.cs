/*
 * Validates NTC temperature reading items using only the inherited TitratorReadingValidator rules.
 */
namespace NorreRo.Titrator.ViewModels.NtcTemperature
{
    public class NtcTemperatureReadingItemValidator
        : TitratorReadingValidator<NtcTemperatureReadingItem>
    {
        public NtcTemperatureReadingItemValidator()
        {

        }
    }
}
