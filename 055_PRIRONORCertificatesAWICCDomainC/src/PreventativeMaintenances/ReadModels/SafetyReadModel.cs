/*
 * Output shape for the safety section, carrying the same four strings as SafetyCandidate.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class SafetyReadModel {
    public string EmergencyStop { get; set; }
    public string Controls { get; set; }
    public string Interlocks { get; set; }
    public string Comments { get; set; }
  }
}
