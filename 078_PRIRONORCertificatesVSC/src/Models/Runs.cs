using System;

namespace PRIRONOR.Certificates.VSC.Models
{
    [Serializable]
    public class MeasurementUncertainty
    {
        public double EccentricityComponent { set; get; }

        public double ReadabilityComponent { set; get; }

        public double WeightsComponentMin { set; get; }

        public double WeightsComponentMax { set; get; }

        public double NonLoadDependent { set; get; }

        public double LoadDependent { set; get; }

        public double C { set; get; }
    }

    [Serializable]
    public class ScaleConditionReportRun
    {
        public DateTime? LastPerformedDate { get; set; }
        public GeneralConditionOptions? WeighbridgeCondition { get; set; }
        public GeneralConditionOptions? DeckCondition { get; set; }
        public OptionalGeneralConditionOptions? RampCondition { get; set; }
        public OptionalGeneralConditionOptions? GapCoversCondition { get; set; }
        public OptionalGeneralConditionOptions? BumpersCondition { get; set; }
        public TransitionsConditionOptions? TransitionsCondition { get; set; }
        public GeneralConditionOptions? ApproachCondition { get; set; }
        public OptionalGeneralStateOptions? GuardRailsCondition { get; set; }
        public OptionalGeneralConditionOptions? FoundationOverallCondition { get; set; }
        public OptionalGeneralConditionOptions? FoundationDrainageCondition { get; set; }
        public GeneralConditionOptions? LoadCellOverallCondition { get; set; }
        public LoadCellWiringConditionOptions? LoadCellWiringCondition { get; set; }
        public OptionalGeneralConditionOptions? LoadCellConduitCondition { get; set; }
        public OptionalGeneralConditionOptions? LoadCellReceiverCondition { get; set; }
        public OptionalGeneralConditionOptions? LoadCellJunctionBoxCondition { get; set; }
        public OptionalGeneralConditionOptions? CheckRodCondition { get; set; }
        public OptionalGeneralConditionOptions? TotalizerCondition { get; set; }
        public OptionalGeneralConditionOptions? BearingCondition { get; set; }
        public OptionalGeneralConditionOptions? SuspensionLinkCondition { get; set; }
        public OptionalGeneralConditionOptions? HydraulicLineCondition { get; set; }
        public OptionalGeneralConditionOptions? MechanicalPivotCondition { get; set; }
        public GeneralConditionOptions? IndicatorCondition { get; set; }
    }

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
        public ServiceRecommendationFrequencyOptions? PreventativeMaintenanceFrequency { get; set; }
        public YesNoOptions? PerformComprehensivePreventativeMaintenance { get; set; }
        public string OtherRecommendation { get; set; }
        public YesNoOptions? UpgradeToPowerCellPDX { get; set; }
    }

}
