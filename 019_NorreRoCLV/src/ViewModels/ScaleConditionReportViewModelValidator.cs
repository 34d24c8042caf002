/*
 * Checks a scale condition report before it is accepted, requiring each inspected part of the
 * scale to have a condition value, but only while the view model says editing is on. The rules are
 * declared once in the constructor and run in declaration order each time the validator is
 * invoked. All failing rules are collected, so a user who leaves every field empty gets one
 * message per field.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.CLV.Models;

namespace NorreRo.CLV.ViewModels
{
    public class ScaleConditionReportViewModelValidator : MiraCalBaseValidator<ScaleConditionReportViewModel>
    {
        /// <summary>
        /// Every rule has the same shape: a NotNull check guarded by IsEditingEnabled. When that
        /// flag is false, no rule runs, and the model passes these checks even if every condition
        /// is null.
        /// </summary>
        public ScaleConditionReportViewModelValidator()
        {
            // NotNull only rejects null. Any non-null value passes, so these rules check that a
            // condition was chosen, not which one.
            RuleFor(x => x.WeighbridgeCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("WeighbridgeConditionRequired");

            RuleFor(x => x.DeckCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("DeckConditionRequired");

            RuleFor(x => x.RampCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("RampConditionRequired");

            // The When clause is evaluated per validation call, so toggling IsEditingEnabled on an
            // existing model changes the result without rebuilding the validator.
            RuleFor(x => x.GapCoversCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("GapCoversConditionRequired");

            RuleFor(x => x.BumpersCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("BumpersConditionRequired");


            RuleFor(x => x.TransitionsCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("TransitionsConditionRequired");


            RuleFor(x => x.ApproachCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("ApproachConditionRequired");

            // The message text is returned exactly as written. It does not have to match the
            // property name, and the failure's property name comes from the lambda instead.
            RuleFor(x => x.GuardRailsCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("GuardsRailsConditionRequired");

            RuleFor(x => x.FoundationOverallCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("FoundationOverallConditionRequired");

            RuleFor(x => x.FoundationDrainageCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("FoundationDrainageConditionRequired");

            // The load cell checks below follow the same pattern. Adding another field means
            // copying one block and giving it its own message.
            RuleFor(x => x.LoadCellOverallCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("LoadCellOverallConditionRequired");

            RuleFor(x => x.LoadCellWiringCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("LoadCellWiringConditionRequired");

            RuleFor(x => x.LoadCellConduitCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("LoadCellConduitConditionRequired");

            RuleFor(x => x.LoadCellReceiverCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("LoadCellReceiverConditionRequired");

            RuleFor(x => x.LoadCellJunctionBoxCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("LoadCellJunctionBoxConditionRequired");

            RuleFor(x => x.CheckRodCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("CheckRodConditionRequired");

            RuleFor(x => x.TotalizerCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("TotalizerConditionRequired");

            RuleFor(x => x.BearingCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("BearingConditionRequired");

            RuleFor(x => x.SuspensionLinkCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("SuspensionLinkConditionRequired");

            RuleFor(x => x.HydraulicLineCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("HydraulicLineConditionRequired");

            RuleFor(x => x.MechanicalPivotCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("MechanicalPivotConditionRequired");

            // This is the last rule declared, so its message comes last among the failures when
            // several fields are missing.
            RuleFor(x => x.IndicatorCondition)
                .NotNull()
                .When(x => x.IsEditingEnabled)
                .WithMessage("IndicatorConditionRequired");


        }

    }
}
