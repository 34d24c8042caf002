/*
 * Output shape for weighing components, matching the three strings of WeighingComponentsCandidate.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class WeighingComponentsReadModel {
    public string WeighingConveyor { get; set; }
    public string Loadcell { get; set; }
    public string Comments { get; set; }
  }
}
