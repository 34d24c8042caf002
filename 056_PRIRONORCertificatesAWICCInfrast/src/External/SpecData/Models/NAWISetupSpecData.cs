/*
 * Setup of a control instrument: its identity and last calibration date, display mode with
 * high-resolution options, and a weighing configuration. The configuration reuses the device's
 * range type.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class NAWISetupSpecData
{
    public NAWIControlInstrumentSetupDeviceSpecData? Device { get; set; }

    public NAWIControlInstrumentSetupDisplayModeSpecData? DisplayMode { get; set; }

    public NAWIControlInstrumentSetupWeighingConfigurationSpecData? WeighingConfiguration { get; set; }
}

[Serializable]
public class NAWIControlInstrumentSetupDeviceSpecData
{
    public string? SerialNumber { get; set; }

    public string? Manufacturer { get; set; }

    public string? Model { get; set; }

    public string? TerminalManufacturer { get; set; }

    public string? TerminalModel { get; set; }

    /// <summary>
    /// Nullable, so a missing calibration date stays null rather than DateTime.MinValue.
    /// </summary>
    public DateTime? LastCalibrationDate { get; set; }
}

[Serializable]
public class NAWIControlInstrumentSetupDisplayModeSpecData
{
    public string? DisplayMode { get; set; }

    public bool UseHighResolutionByRange { get; set; }

    public decimal? HighResolution { get; set; }
}

[Serializable]
public class NAWIControlInstrumentSetupWeighingConfigurationSpecData
{
    public string? UnitOfMeasure { get; set; }

    public string? InstrumentType { get; set; }

    /// <summary>
    /// Uses the same RangeSpecData as the device conveyors, so one range reader can serve both.
    /// </summary>
    public Collection<RangeSpecData>? Ranges { get; set; }
}
