/*
 * Holds one scale condition report: the last-performed date and a rating for each part of the
 * scale, from weighbridge and deck through load cells to indicator. Every field is nullable, so an
 * unrated part stays null rather than taking an enum's default value.
 */
using System;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    [Serializable]
    public class ScaleConditionReportRun
    {
        /// <summary>
        /// The field names and types match the scale condition block of AlroLiaSpecificationData, so
        /// values can be copied between the two one to one.
        /// </summary>
        public DateTime? LastPerformedDate { get; set; }
        /// <summary>
        /// Ratings use five enum types: GeneralConditionOptions, OptionalGeneralConditionOptions,
        /// OptionalGeneralStateOptions, TransitionsConditionOptions and
        /// LoadCellWiringConditionOptions. A copied value must match the enum type of its field.
        /// </summary>
        public GeneralConditionOptions? WeighbridgeCondition { get; set; }
        public GeneralConditionOptions? DeckCondition { get; set; }
        public OptionalGeneralConditionOptions? RampCondition { get; set; }
        public OptionalGeneralConditionOptions? GapCoversCondition { get; set; }
        public OptionalGeneralConditionOptions? BumpersCondition { get; set; }
        public TransitionsConditionOptions? TransitionsCondition { get; set; }
        public GeneralConditionOptions? ApproachCondition { get; set; }
        /// <summary>
        /// This is the only field typed OptionalGeneralStateOptions, so its values are not
        /// interchangeable with the other condition fields.
        /// </summary>
        public OptionalGeneralStateOptions? GuardRailsCondition { get; set; }
        public OptionalGeneralConditionOptions? FoundationOverallCondition { get; set; }
        public OptionalGeneralConditionOptions? FoundationDrainageCondition { get; set; }
        public GeneralConditionOptions? LoadCellOverallCondition { get; set; }
        /// <summary>
        /// Load cell wiring has its own enum, while the other load cell parts share
        /// OptionalGeneralConditionOptions.
        /// </summary>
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
}
