/*
 * Groups four test results, a gain and an offset check for both polarization and measurement, each
 * carrying its own formatted values and TestResult.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    public record DSensTestResultsDto(DSensTestResultDto PolarizationGainResult,
        DSensTestResultDto PolarizationOffsetResult,
        DSensTestResultDto MeasurementGainResult,
        DSensTestResultDto MeasurementOffsetResult);
}
