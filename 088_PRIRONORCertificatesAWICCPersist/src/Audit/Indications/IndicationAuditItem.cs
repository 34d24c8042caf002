using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications
{
    /// <summary>
    /// A logged indication entry.
    /// </summary>
    public class IndicationAuditItem
    {
        /// <summary>
        /// The weight position given by the operator.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// The indication value.
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// The range number.
        /// </summary>
        public int RangeNumber { get; set; }

        /// <summary>
        /// The reason for this indication to be recorded with a normal cause. Maintained for legacy logic in App and should no longer be used.
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// The time that this entry was accepted.
        /// </summary>
        public DateTimeOffset ConfirmTime { get; set; }
        
        /// <summary>
        /// Historical indications entered by the operator.
        /// </summary>
        public Collection<HistoricalIndication> Tracking { get; } = new Collection<HistoricalIndication>();
    }

    /// <summary>
    /// An historical indication, representing a typically rejected indication.
    /// </summary>
    public class HistoricalIndication
    {
        /// <summary>
        /// The entered value.
        /// </summary>
        public decimal Value { get; set; }
        /// <summary>
        /// The range number affected.
        /// </summary>
        public int RangeNumber { get; set; }

        /// <summary>
        /// The reason why the value was discarded.
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// The time the indication was entered.
        /// </summary>
        public DateTimeOffset Timestamp { get; set; }
    }
}
