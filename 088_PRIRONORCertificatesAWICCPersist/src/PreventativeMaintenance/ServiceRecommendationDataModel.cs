/*
 * Service recommendations on spare parts, maintenance and performance, each stored as free text.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class ServiceRecommendationDataModel
    {
        public string AllSpareParts { get; set; }

        public string RecommendedMaintenance { get; set; }

        public string RecommendedPerformance { get; set; }
    }
}
