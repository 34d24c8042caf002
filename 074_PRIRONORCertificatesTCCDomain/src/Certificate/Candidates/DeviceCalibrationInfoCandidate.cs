/*
 * Links a component's Guid to its as-found and as-left certification dates.
 */
using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;

public record DeviceCalibrationInfoCandidate
{
    public required Guid ComponentId { get; init; }
    /// <summary>
    /// Required makes initializers set both dates explicitly, though null is still accepted.
    /// </summary>
    public required DateTimeOffset? AsFoundCertificationDate { get; init; }
    public required DateTimeOffset? AsLeftCertificationDate { get; init; }
}
