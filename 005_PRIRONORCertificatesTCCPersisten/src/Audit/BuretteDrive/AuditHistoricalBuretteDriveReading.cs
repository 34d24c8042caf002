using System;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.BuretteDrive
{
    /// <summary>
    /// This class represents the information details of a Burette Drives Historical Reading.
    /// </summary>
    public class AuditHistoricalBuretteDriveReading
    {
        /// <summary>
        /// One earlier value of a reading, with its reason and the time it was created.
        /// </summary>
        public decimal Value { get; set; }
        public string Reason { get; set; }
        public DateTimeOffset Created { get; set; }
    }
}
