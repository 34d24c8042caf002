
/*
 * Records service recommendations: yes/no answers for maintenance work, repair-or-replace choices
 * for components, a maintenance frequency and free text. All choices are nullable enums, so an
 * unanswered question stays null, and the class only holds data.
 */
namespace NorreRo.CLV.Models
{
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
        /// Stored on its own; nothing in this class ties it to
        /// IncreasePreventativeMaintenanceVisits or keeps the two consistent.
        /// </summary>
        public ServiceRecommendationFrequencyOptions? PreventativeMaintenanceFrequency { get; set; }
        public YesNoOptions? PerformComprehensivePreventativeMaintenance { get; set; }
        
        public string OtherRecommendation { get; set; }
        public YesNoOptions? UpgradeToPowerCellPDX { get; set; }
    }
}
