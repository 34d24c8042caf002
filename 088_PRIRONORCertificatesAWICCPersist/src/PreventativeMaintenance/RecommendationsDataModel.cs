/*
 * Preventive maintenance recommendations: free-text fields for each topic, an optional phase-out
 * year and comments.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class RecommendationsDataModel
    {
        public string CareContract { get; set; }

        public string SparePartKits { get; set; }

        public string UserTraining { get; set; }

        public string SystemUpgrade { get; set; }

        public string TestSamples { get; set; }

        public string SpareWearParts { get; set; }

        public string SystemReplacement { get; set; }

        public string PreventativeMaintenance { get; set; }

        /// <summary>
        /// Nullable, so a missing phase-out year stays null instead of zero.
        /// </summary>
        public decimal? PhaseOutYear { get; set; }

        public string Comments { get; set; }
    }
}
