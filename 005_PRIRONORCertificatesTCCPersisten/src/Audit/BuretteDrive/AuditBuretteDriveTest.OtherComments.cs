using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.BuretteDrive
{
    /// <summary>
    /// Represents the persisted burette drive audit test data state.
    /// </summary>
    public class AuditBuretteDriveTest
    {
        /// <summary>
        /// Gets or sets the test setup.
        /// </summary>
        public AuditTestSetup Setup { get; set; }

        /// <summary>
        /// Gets the readings.
        /// </summary>
        public Collection<AuditBuretteDriveReading> Readings { get; private set; } = new Collection<AuditBuretteDriveReading>();
    }
}
