using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.BuretteDrive
{
    /// <summary>
    /// This class represents the information details of a Burette Drives Test.
    /// </summary>
    public class AuditBuretteDriveTest
    {
        /// <summary>
        /// Null until a setup has been assigned.
        /// </summary>
        public AuditTestSetup Setup { get; set; }

        /// <summary>
        /// Filled in place; the list starts empty.
        /// </summary>
        public Collection<AuditBuretteDriveReading> Readings { get; private set; } = new Collection<AuditBuretteDriveReading>();
    }
}
