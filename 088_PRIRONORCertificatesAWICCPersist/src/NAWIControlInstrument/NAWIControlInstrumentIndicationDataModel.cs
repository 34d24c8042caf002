/*
 * One reading of the NAWI control instrument pre-test, with initial and current values,
 * confirmation state, position, time, identifier and a deviation.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument
{
    public sealed class NAWIControlInstrumentIndicationDataModel
    {
        public Guid Id { get; set; }

        public RangedNumericDataModel InitialValue { get; set; }

        public RangedNumericDataModel Value { get; set; }

        public bool Confirmed { get; set; }

        public int Position { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// A plain numeric value, unlike the ranged values above.
        /// </summary>
        public NumericDataModel Deviation { get; set; }
    }
}
