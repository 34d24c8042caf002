using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common
{
    /// <summary>
    /// One stored indication; the test-specific indications add their own values to it.
    /// </summary>
    public class AwiccIndicationDataModel
    {
        public Guid IndicationId { get; set; }

        public RangedNumericDataModel Value { get; set; }

        public RangedNumericDataModel InitialValue { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public int Position { get; set; }

        public bool Confirmed { get; set; }

        /// <summary>
        /// Whether the reading may be shown in the next or the previous range's readability.
        /// </summary>
        public bool CanUseNextRange { get; set; }

        public bool CanUsePreviousRange { get; set; }
    }
}
