/*
 * Output shape for the software section, with the same six strings as SoftwareCandidate, each null
 * until assigned.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class SoftwareReadModel {
    public string SoftwareVersion { get; set; }
    public string Backup { get; set; }
    public string XRBackup { get; set; }
    public string BackupAdditionalFlashcard { get; set; }
    public string BackupMTDatabase { get; set; }

    public string Comments { get; set; }
  }
}
