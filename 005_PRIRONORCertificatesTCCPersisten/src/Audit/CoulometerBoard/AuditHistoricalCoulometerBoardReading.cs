using System;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.CoulometerBoard
{
    /// <summary>
    /// This class represents the information of a Historical Coulometer Board Reading.
    /// </summary>
    public class AuditHistoricalCoulometerBoardReading
    {
        /// <summary>
        /// One earlier value of a reading, with its reason and the time it was created.
        /// </summary>
        public decimal Value { get; set; }
        public string Reason { get; set; }
        public DateTimeOffset Created { get; set; }
    }
}
