using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.CoulometerBoard
{
    /// <summary>
    /// This class contains the information of the a Coulometer Board Reading.
    /// </summary>
    public class AuditCoulometerBoardReading
    {
        public long Index { get; set; }
        /// <summary>
        /// Links the reading to the current set with the same value.
        /// </summary>
        public int ElectricCurrent { get; set; }
        /// <summary>
        /// The current value; earlier entries are kept in Tracking.
        /// </summary>
        public decimal Value { get; set; }
        public string Reason { get; set; }
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// Starts empty and is added to in place.
        /// </summary>
        public Collection<AuditHistoricalCoulometerBoardReading> Tracking { get; private set; } = new Collection<AuditHistoricalCoulometerBoardReading>();
    }
}
