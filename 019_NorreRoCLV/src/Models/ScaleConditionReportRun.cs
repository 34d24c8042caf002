
/*
 * Records a condition survey of a scale, one nullable enum answer per inspected part, with no
 * logic of its own. Some parts use GeneralConditionOptions and others use
 * OptionalGeneralConditionOptions. Transitions, guard rails and load cell wiring each have an
 * option type of their own. Every answer defaults to null, which keeps an unanswered part distinct
 * from any real option, and code reading this class must allow for that null.
 */
namespace NorreRo.CLV.Models
{
    public class ScaleConditionReportRun
    {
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
        public OptionalGeneralConditionOptions? IndicatorCondition { get; set; }
    }
}
