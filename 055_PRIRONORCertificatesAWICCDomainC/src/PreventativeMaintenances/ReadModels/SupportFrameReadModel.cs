/*
 * Output shape for the support frame section, with the same four strings as SupportFrameCandidate.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class SupportFrameReadModel {
    public string SupportFrameClean { get; set; }
    public string FixedFeet { get; set; }
    public string Casters { get; set; }
    public string Comments { get; set; }
  }
}
