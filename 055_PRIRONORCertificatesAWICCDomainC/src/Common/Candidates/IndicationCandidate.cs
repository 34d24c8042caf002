/*
 * Mutable input holding an indication's proposed data; AwiccIndication.Create copies Value,
 * InitialValue, Position, Confirmed and Timestamp from it, while validation reads only Id and
 * Value.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates
{
    public class IndicationCandidate
    {

        #region Properties

        public Guid Id { get; set; }

        public RangedNumeric InitialValue { get; set; }
        public RangedNumeric Value { get; set; }

        public int Position { get; set; }

        public bool Confirmed { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        #endregion
    }
}
