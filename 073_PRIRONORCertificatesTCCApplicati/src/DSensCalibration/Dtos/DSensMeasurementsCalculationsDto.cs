/*
 * Carries a mean and a random error that are already formatted as display strings.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    public record DSensMeasurementsCalculationsDto(string DisplayMean, string DisplayRandomError);
}
