/*
 * Output shape with three recommendation strings and no Comments, matching
 * ServiceRecommendationCandidate.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class ServiceRecommendationReadModel {
    public string AllSpareParts { get; set; }
    public string RecommendedMaintenance { get; set; }
    public string RecommendedPerformance { get; set; }
  }
}
