/*
 * Holds the audit trail of one certificate as a tree of plain objects. The log carries identifiers
 * and timestamps, one test-execution node that groups per-device test lists, and screen timing
 * entries. Every collection and the test-execution node are created at construction and have
 * private setters. Code outside these classes therefore adds items to the existing instances
 * instead of replacing them, and a new log starts with empty, non-null lists.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit.BuretteDrive;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit.CoulometerBoard;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit.DSens;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit
{
    /// <summary>
    /// This class contains the information of the history of the calibration certificate.
    /// </summary>
    public class AuditLog
    {
        public string CertificateId { get; set; }
        public bool IsSample { get; set; }
        public string Code { get; set; }
        public string ServiceProvider { get; set; }
        public DateTimeOffset Created { get; set; }
        /// <summary>
        /// Completed and Canceled are nullable while Created is not, so null means that step has
        /// not happened.
        /// </summary>
        public DateTimeOffset? Completed { get; set; }
        public DateTimeOffset? Canceled { get; set; }
        public AuditTestExecution TestExecution { get; private set; } = new AuditTestExecution();

        public Collection<ScreenTimeLog> Screens { get; private set; } = new Collection<ScreenTimeLog>();
    }

    /// <summary>
    /// This class contains information of test execution.
    /// </summary>
    public class AuditTestExecution
    {
        public Collection<AuditDSensTest> DSensTests { get; private set; } = new Collection<AuditDSensTest>();

        public Collection<AuditBuretteDriveTest> BuretteDriveTests { get; private set; } = new Collection<AuditBuretteDriveTest>();

        public Collection<AuditCoulometerBoardTest> CoulometerBoardTests { get; private set; } = new Collection<AuditCoulometerBoardTest>();
    }
}
