/*
 * Plain holder of the dynamic and static calibration flags, each false until set.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public sealed class CalibrationServicesCandidate
{
    public bool DynamicCalibration { get; set; } = default!;

    public bool StaticCalibration { get; set; } = default!;
}
