/*
 * Identification of the NAWI device and its terminal.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWISetupDeviceDataModel
    {
        public string SerialNumber { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string TerminalManufacturer { get; set; }

        public string TerminalModel { get; set; }

        /// <summary>
        /// Nullable: null when no date is stored; a DateTime carries no offset, unlike the
        /// DateTimeOffset timestamps.
        /// </summary>
        public DateTime? LastCalibrationDate { get; set; }
    }
}
