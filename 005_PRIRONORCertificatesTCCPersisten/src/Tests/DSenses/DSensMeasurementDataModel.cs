using System;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses
{
    /// <summary>
    /// This class represents the value of the result of a measurement for the calibration of a D-Sens device.
    /// </summary>
    public sealed class DSensMeasurementDataModel
    {
        /// <summary>
        /// Position of the measurement within its series.
        /// </summary>
        public long Index { get; set; }
        /// <summary>
        /// Holds both the raw and the rounded reading, so the certificate can show the rounded one.
        /// </summary>
        public NumericDataModel Value { get; set; }
        public DateTimeOffset Created { get; set; }
    }
}
