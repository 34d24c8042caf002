/*
 * Holds the three service recommendation answers as strings; this section has no comments field.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class ServiceRecommendationDto
    {
        public string AllSpareParts { get; set; }
        public string RecommendedMaintenance { get; set; }
        public string RecommendedPerformance { get; set; }
    }
}
