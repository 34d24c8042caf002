using System;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards
{
    /// <summary>
    /// This class represents the value of the result of a measurement of a session of calibration of a C-Board.
    /// </summary>
    public sealed class CoulometerBoardMeasurementDataModel
    {
        /// <summary>
        /// Position of the measurement within its current set.
        /// </summary>
        public long Index { get; set; }
        /// <summary>
        /// Holds both the raw and the rounded reading.
        /// </summary>
        public NumericDataModel Value { get; set; }
        public DateTimeOffset Created { get; set; }
    }
}
