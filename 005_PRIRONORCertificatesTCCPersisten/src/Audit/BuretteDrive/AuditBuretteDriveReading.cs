using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.BuretteDrive
{
    /// <summary>
    /// This class represents the information details of a Burette Drives Reading.
    /// </summary>
    public class AuditBuretteDriveReading
    {
        public long Index { get; set; }
        /// <summary>
        /// The current value; earlier entries are kept in Tracking.
        /// </summary>
        public decimal Value { get; set; }
        public string Reason { get; set; }
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// Starts empty and is added to in place.
        /// </summary>
        public Collection<AuditHistoricalBuretteDriveReading> Tracking { get; private set; } = new Collection<AuditHistoricalBuretteDriveReading>();
    }
}
