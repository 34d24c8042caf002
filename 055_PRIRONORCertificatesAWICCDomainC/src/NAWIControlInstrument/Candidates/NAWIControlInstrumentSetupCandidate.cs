/*
 * Groups the input for setting up a control instrument into three parts (device, weighing
 * configuration and display mode) plus a calibrated flag. Each class only holds settable values
 * and makes no checks, so any field may be null or empty until whatever consumes it validates it.
 * The last calibration date, range count and high resolution are nullable and may stay unset.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates
{
    /// <summary>
    /// Represents NAWIControlInstrumentSetup candidate
    /// </summary>
    public class NAWIControlInstrumentSetupCandidate
    {
        public NAWIControlInstrumentSetupDeviceCandidate Device { get; set; }

        public NAWIControlInstrumentSetupWeighingConfigurationCandidate WeighingConfiguration { get; set; }

        public NAWIControlInstrumentSetupDisplayModeCandidate DisplayMode { get; set; }

        public bool IsCalibrated { get; set; }
    }

    public class NAWIControlInstrumentSetupDeviceCandidate
    {
        public string SerialNumber { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string TerminalManufacturer { get; set; }
        public string TerminalModel { get; set; }       
        public DateTime? LastCalibrationDate { get; set; }
    }

    public class NAWIControlInstrumentSetupWeighingConfigurationCandidate
    {
        public string InstrumentType { get; set; }
        public IEnumerable<RangeCandidate> Ranges { get; set; }
        /// <summary>
        /// Nothing here keeps RangeCount equal to the number of items in Ranges; each can be set on
        /// its own.
        /// </summary>
        public int? RangeCount { get; set; }
        public string UnitOfMeasure { get; set; }
    }

    public class NAWIControlInstrumentSetupDisplayModeCandidate
    {
        public string DisplayMode { get; set; }
        public bool UseHighResolutionByRange { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset when no high resolution is supplied.
        /// </summary>
        public decimal? HighResolution { get; set; }
    }
}
