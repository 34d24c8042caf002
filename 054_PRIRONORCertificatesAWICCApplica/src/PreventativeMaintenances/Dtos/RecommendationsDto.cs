/*
 * Holds the recommendations section as string answers and comments. PhaseOutYear is a nullable
 * decimal, so a missing year stays null instead of becoming zero.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class RecommendationsDto
    {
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
