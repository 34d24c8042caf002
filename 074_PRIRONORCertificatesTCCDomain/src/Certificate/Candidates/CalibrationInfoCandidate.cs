/*
 * Groups certificate-level calibration dates and remarks with per-device calibration entries, all
 * set once through init-only properties.
 */
using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;

public record CalibrationInfoCandidate
{
    public DateTimeOffset? NextCertificationDate { get; init; }
    public DateTimeOffset? IssuedDate { get; init; }
    /// <summary>
    /// Without required, Remarks and DeviceCalibrationInfo stay null when an initializer omits
    /// them.
    /// </summary>
    public string Remarks { get; init; }
    public IReadOnlyCollection<DeviceCalibrationInfoCandidate> DeviceCalibrationInfo { get; init; }
}
