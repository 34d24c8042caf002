using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.CoulometerBoard
{
    /// <summary>
    /// This class contains the information of a Coulometer Board Audit Test.
    /// </summary>
    public class AuditCoulometerBoardTest
    {
        /// <summary>
        /// Null until a setup has been assigned.
        /// </summary>
        public AuditTestSetup Setup { get; set; }

        /// <summary>
        /// Filled in place; the list starts empty.
        /// </summary>
        public Collection<AuditCoulometerBoardReading> Readings { get; private set; } = new Collection<AuditCoulometerBoardReading>();
    }
}
