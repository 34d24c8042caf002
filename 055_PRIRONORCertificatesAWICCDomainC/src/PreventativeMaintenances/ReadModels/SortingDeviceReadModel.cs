/*
 * Output shape for the sorting device section, matching SortingDeviceCandidate by property name.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class SortingDeviceReadModel {
    public string RejectDevice { get; set; }
    public string RejectBin { get; set; }
    public string Comments { get; set; }
  }
}
