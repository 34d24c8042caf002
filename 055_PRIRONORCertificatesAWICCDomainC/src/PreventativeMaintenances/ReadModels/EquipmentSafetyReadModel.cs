/*
 * Output shape holding one string, matching EquipmentSafetyCandidate.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class EquipmentSafetyReadModel {
    public string SafetyInspection { get; set; }
  }
}
