/*
 * Output shape for the recommendations section, matching RecommendationsCandidate by name.
 * PhaseOutYear is the one nullable decimal, left null when no year was recorded, and nothing here
 * restricts its range.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class RecommendationsReadModel {
    public string CareContract { get; set; }
    public string SparePartKits { get; set; }
    public string UserTraining { get; set; }
    public string SystemUpgrade { get; set; }
    public string TestSamples { get; set; }
    public string SpareWearParts { get; set; }
    public string SystemReplacement { get; set; }
    public string PreventativeMaintenance { get; set; }

    public decimal? PhaseOutYear { get; set; }
    public string Comments { get; set; }
  }
}
