/*
 * Output shape for the covers and guards section, with the same string properties as
 * CoversGuardsCandidate; each stays null until set.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class CoversGuardsReadModel {
    public string SafetyGuards { get; set; }
    public string MoveableGuards { get; set; }
    public string GuardingMountingHardware { get; set; }
    public string Interlocks { get; set; }
    public string GasStruts { get; set; }
    public string Comments { get; set; }
  }
}
