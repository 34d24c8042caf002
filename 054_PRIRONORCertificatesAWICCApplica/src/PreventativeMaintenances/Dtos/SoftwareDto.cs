/*
 * Holds the software section as strings: a version, several backup answers and comments, all
 * copied by name.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class SoftwareDto
    {
        public string SoftwareVersion { get; set; }
        public string Backup { get; set; }
        public string XRBackup { get; set; }
        public string BackupAdditionalFlashcard  { get; set; }
        public string BackupMTDatabase { get; set; }
        public string Comments { get; set; }
    }
}
