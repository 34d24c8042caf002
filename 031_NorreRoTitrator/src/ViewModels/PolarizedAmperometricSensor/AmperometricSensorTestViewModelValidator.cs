/*
 * Validates the amperometric sensor test with the inherited TitratorTestValidator rules only.
 */
namespace NorreRo.Titrator.ViewModels.PolarizedAmperometricSensor
{
    public class AmperometricSensorTestViewModelValidator
        : TitratorTestValidator<AmperometricSensorTestViewModel>
    {
    }
}
