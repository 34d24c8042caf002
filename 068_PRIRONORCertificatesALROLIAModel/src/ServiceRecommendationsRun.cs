/*
 * Records service recommendations for a scale. It holds nullable yes/no answers for maintenance
 * tasks, repair-or-replace choices for the indicator, load cells, wiring, junction box, printer
 * and scoreboard, a maintenance frequency and a free-text recommendation. Being nullable, an
 * unanswered item stays null.
 */
using System;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    [Serializable]
    public class ServiceRecommendationsRun
    {
        public YesNoOptions? NeedsJackAndGrease { get; set; }
        public YesNoOptions? NeedsPowerWash { get; set; }
        public YesNoOptions? NeedsSandblastAndPaint { get; set; }
        public YesNoOptions? NeedsPaintTouchup { get; set; }
        public YesNoOptions? NeedsGapCoverReplacement { get; set; }
        public YesNoOptions? NeedsFoundationRepair { get; set; }
        public YesNoOptions? NeedsSteelWork { get; set; }
        public YesNoOptions? NeedsOperatorTraining { get; set; }
        public ServiceRecommendationRepairReplaceOptions? Indicator { get; set; }
        public ServiceRecommendationRepairReplaceOptions? LoadCells { get; set; }
        public ServiceRecommendationRepairReplaceOptions? LoadCellWiring { get; set; }
        public ServiceRecommendationRepairReplaceOptions? JunctionBox { get; set; }
        public ServiceRecommendationRepairReplaceOptions? Printer { get; set; }
        public ServiceRecommendationRepairReplaceOptions? Scoreboard { get; set; }
        public YesNoOptions? IncreasePreventativeMaintenanceVisits { get; set; }
        /// <summary>
        /// Nothing here ties this frequency to IncreasePreventativeMaintenanceVisits, so it can be
        /// set while that answer is unset.
        /// </summary>
        public ServiceRecommendationFrequencyOptions? PreventativeMaintenanceFrequency { get; set; }
        public YesNoOptions? PerformComprehensivePreventativeMaintenance { get; set; }
        public string OtherRecommendation { get; set; }
        public YesNoOptions? UpgradeToPowerCellPDX { get; set; }
    }
}
