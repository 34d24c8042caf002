/*
 * One reading of a dynamic reproducibility test, pairing the initial value and the current value
 * with the reading's confirmation state, position, time and identifier.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility
{
    public sealed class DynamicReproducibilityTestIndicationDataModel
    {
        public Guid Id { get; set; }

        public RangedNumericDataModel InitialValue { get; set; }

        public RangedNumericDataModel Value { get; set; }

        public bool Confirmed { get; set; }

        public int Position { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}
