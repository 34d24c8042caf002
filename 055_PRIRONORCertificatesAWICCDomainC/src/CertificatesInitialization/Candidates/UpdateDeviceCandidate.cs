/*
 * A record carrying the values for updating a device. Id, IsBiDirectionalCatchWeigher and
 * Conveyors stay settable after construction, while the rest are init-only.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;

public record UpdateDeviceCandidate
{
    public long Id { get; set; }

    public string BeltDirection { get; init; }

    public string CorrectionFactorType { get; init; }

    public string DisplayMode { get; init; }

    public bool SkipAsFound { get; init; }

    public decimal? HighResolution { get; init; }

    /// <summary>
    /// Defaults to a new instance, unlike TemperatureRange and Conveyors, which start null.
    /// </summary>
    public DeviceLocationCandidate DeviceLocation { get; init; } = new();

    public TemperatureRangeCandidate TemperatureRange { get; init; }

    public bool IsBiDirectionalCatchWeigher { get; set; }

    public IReadOnlyCollection<ConveyorCandidate> Conveyors { get; set; }
}
