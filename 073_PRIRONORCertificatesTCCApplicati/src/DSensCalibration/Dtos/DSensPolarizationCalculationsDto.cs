/*
 * Bundles the displayed current DMM value with the formatted DMM and Sensor calculation results.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    public record DSensPolarizationCalculationsDto(string DisplayCurrentDmmValue,
        DSensMeasurementsCalculationsDto DMM, 
        DSensMeasurementsCalculationsDto Sensor);
}
