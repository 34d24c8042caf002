/*
 * Mutable record of device settings, with nested location, temperature range and conveyor data;
 * records compare equal when all property values are equal.
 */
#nullable enable
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
public record DeviceCandidate
{
    public long Id { get; set; }
    public string? SerialNumber { get; set; }
    public string? ModelName { get; set; }
    public string? DeviceType { get; set; }
    public string? AutomaticWeighingType { get; set; }
    public string? AlternateAssetId { get; set; }
    public string? ClassName { get; set; }
    public string? Manufacturer { get; set; }
    public string? AssetNumber { get; set; }
    public string? AlternateModelName { get; set; }
    public bool IsBidirectional { get; set; }
    public decimal LaneWidth { get; set; }
    public string? MassUnitOfMeasure { get; set; }
    public string? SpeedUnitOfMeasure { get; set; }
    public string? LengthUnitOfMeasure { get; set; }
    public decimal MaxBeltSpeed { get; set; }
    public int NumberOfLanes { get; set; }
    public string? BeltDirection { get; set; }
    public string? CorrectionFactorType { get; set; }
    public bool HighResolutionByRange { get; set; }
    public bool UseHighResolutionForStaticTests { get; set; }
    public bool UseHighResolutionForDynamicTests { get; set; }
    public bool UseHighResolutionForPackageCalibrationTests { get; set; }
    public bool IsBiDirectionalCatchWeigher { get; set; }
    /// <summary>
    /// Nullable, so null means unset, unlike the decimal fields above that default to 0.
    /// </summary>
    public decimal? HighResolution { get; set; }
    public DeviceLocationCandidate? Location { get; set; }
    public TemperatureRangeCandidate? TemperatureRange { get; set; }
    /// <summary>
    /// Record equality compares this sequence through its own Equals, so List or array instances
    /// holding equal items still compare unequal.
    /// </summary>
    public IEnumerable<ConveyorCandidate>? Conveyors { get; set; }
    /// <summary>
    /// Starts as null despite the non-nullable type; null! only silences the compiler, so assign it
    /// before reading.
    /// </summary>
    public string DisplayMode { get; set; } = null!;
    public bool SkipAsFound { get; set; } = false;
    public bool ConfiguredSpeedNotInSpeedUnits { get; set; } = false;
}
