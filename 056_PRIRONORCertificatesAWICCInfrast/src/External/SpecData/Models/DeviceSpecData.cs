/*
 * Describes the weighing device under test: its display and resolution settings, an optional
 * location, and a configuration tree. DeviceSpecData is the root, Configuration holds its
 * conveyors, and each conveyor holds ranges with capacity and resolution values. The root settings
 * marked init can only be set while the object is built. The three high-resolution usage flags and
 * the speed-unit flag have ordinary setters and can change later.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class DeviceSpecData
{
    public decimal? HighResolution { get; init; }

    public string? BeltDirection { get; init; }

    public string? DisplayMode { get; init; }

    public bool SkipAsFound { get; init; }

    public string? CorrectionFactorType { get; init; }

    public bool HighResolutionByRange { get; init; }

    /// <summary>
    /// These bools default to false when the source omits them, so an absent flag reads the same as
    /// an explicit false.
    /// </summary>
    public bool UseHighResolutionForStaticTests { get; set; }

    public bool UseHighResolutionForDynamicTests { get; set; }

    public bool UseHighResolutionForPackageCalibrationTests { get; set; }

    public bool ConfiguredSpeedNotInSpeedUnits { get; set; }

    public DeviceConfigurationSpecData? Configuration { get; init; }

    public DeviceLocationSpecData? DeviceLocation { get; init; }
}

[Serializable]
public class DeviceLocationSpecData
{
    public string? Building { get; set; }

    public string? Floor { get; set; }

    public string? Room { get; set; }

    public string? LocationNotes { get; set; }
}

[Serializable]
public class DeviceConfigurationSpecData
{
    public string? AwiType { get; set; }

    public string? ClassName { get; set; }

    public int NumberOfLanes { get; set; }

    /// <summary>
    /// Both Conveyors and each conveyor's Ranges can be null as well as empty, so code walking the
    /// tree must check both.
    /// </summary>
    public Collection<ConveyorSpecData>? Conveyors { get; set; }
}

[Serializable]
public class ConveyorSpecData
{
    public int Number { get; set; }

    public string? InstrumentType { get; set; }

    public bool SumScale { get; set; }

    public Collection<RangeSpecData>? Ranges { get; set; }
}

[Serializable]
public class RangeSpecData
{
    public int Number { get; set; }

    public decimal Capacity { get; set; }

    public decimal D { get; set; }

    public decimal? E { get; set; }

    public decimal? HighResolution { get; set; }
}
