/*
 * Plain data holders for a stored control-instrument setup. The root groups three parts: device
 * identity with an optional last calibration date, display mode with an optional high resolution,
 * and weighing configuration with unit of measure, instrument type and ranges. None of the classes
 * hold logic.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ReadModels;

public class NAWIControlInstrumentSetupReadModel
{
    public NAWIControlInstrumentSetupDeviceReadModel Device { get; set; }
    public NAWIControlInstrumentSetupDisplayModeReadModel DisplayMode { get; set; }
    public NAWIControlInstrumentSetupWeighingConfigurationReadModel WeighingConfiguration { get; set; }
}

public class NAWIControlInstrumentSetupDeviceReadModel
{
    public string SerialNumber { get; set; }

    public string Manufacturer { get; set; }

    public string Model { get; set; }

    public string TerminalManufacturer { get; set; }

    public string TerminalModel { get; set; }

    public DateTime? LastCalibrationDate { get; set; }
}

public class NAWIControlInstrumentSetupDisplayModeReadModel
{
    public string DisplayMode { get; set; }

    public bool UseHighResolutionByRange { get; set; }

    /// <summary>
    /// Nullable, so the high resolution value can be absent whatever UseHighResolutionByRange says.
    /// </summary>
    public decimal? HighResolution { get; set; }
}

public class NAWIControlInstrumentSetupWeighingConfigurationReadModel
{
    public string UnitOfMeasure { get; set; }

    public string InstrumentType { get; set; }

    /// <summary>
    /// Consumers can't change the collection through this type, but the property can be swapped for
    /// a new collection.
    /// </summary>
    public IReadOnlyCollection<RangeReadModel> Ranges { get; set; }
}
