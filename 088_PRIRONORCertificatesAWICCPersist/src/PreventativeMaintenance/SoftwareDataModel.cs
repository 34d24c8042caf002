/*
 * Software maintenance entries: the version, several backup entries and comments, all kept as free
 * text with no format checks.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class SoftwareDataModel
    {
        public string SoftwareVersion { get; set; }

        public string Backup { get; set; }

        public string XRBackup { get; set; }

        public string BackupAdditionalFlashcard { get; set; }

        public string BackupMTDatabase { get; set; }

        public string Comments { get; set; }
    }
}
