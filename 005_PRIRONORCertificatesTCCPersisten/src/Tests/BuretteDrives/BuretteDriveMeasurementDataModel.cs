using System;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives
{
    /// <summary>
    /// This class represents the information measurement associated with the calibration values of a burette drive.
    /// </summary>
    public sealed class BuretteDriveMeasurementDataModel
    {
        /// <summary>
        /// Position of the reading within the test.
        /// </summary>
        public long Index { get; set; }
        /// <summary>
        /// Target for this reading, stored as a plain decimal.
        /// </summary>
        public decimal NominalValue { get; set; }
        /// <summary>
        /// Holds both the raw and the rounded reading.
        /// </summary>
        public NumericDataModel Value { get; set; }
        public DateTimeOffset Created { get; set; }
    }
}
