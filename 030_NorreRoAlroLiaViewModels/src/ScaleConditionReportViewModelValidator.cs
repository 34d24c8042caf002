/*
 * Checks a scale condition report view model before it is accepted, using FluentValidation rules
 * that are all registered in the constructor. One rule ties the last-performed date to today's
 * date when the report is marked as updated. Every other rule only requires that a condition
 * selection is present. Each rule reports its own message string, and all failing rules are
 * collected into one result.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.ALROLIA.Models;
using System;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Validator for the scale condition report view model; it declares no fields or state of its
    /// own, so each rule reads only the model being validated.
    /// </summary>
    public class ScaleConditionReportViewModelValidator : MiraCalBaseValidator<ScaleConditionReportViewModel>
    {
        /// <summary>
        /// Registers every rule once per instance. Rules run independently at validation time, so a
        /// model missing three condition selections yields three separate errors rather than
        /// stopping at the first.
        /// </summary>
        public ScaleConditionReportViewModelValidator()
        {
            // Calling the static DefaultValidatorOptions.WithMessage with the rule builder as its
            // first argument is the same as chaining .WithMessage on it; every rule below is built
            // this way. The predicate reads the whole model rather than only the property value
            // because it also needs IsReportUpdated.
            DefaultValidatorOptions
                .WithMessage<ScaleConditionReportViewModel, DateTime?>(RuleFor(x => x.LastPerformedDate)
                .Must((ScaleConditionReportViewModel vm, DateTime? x) => !vm.IsReportUpdated || (vm.LastPerformedDate.HasValue && vm.LastPerformedDate.Value.Date == DateTime.Today)), "UpdateLastPerformedDate");

            // NotNull only checks that a list item was chosen; the enum value inside the item is
            // not inspected, so any option, including a negative one, satisfies the rule.
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<GeneralConditionOptions>>(RuleFor(x => x.WeighbridgeCondition)
                .NotNull(), "WeighbridgeConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<GeneralConditionOptions>>(RuleFor(x => x.DeckCondition)
                .NotNull(), "DeckConditionRequired");
            // The "Optional" in the option type's name does not make this field optional here; a
            // null selection still fails, just like the general-condition fields above.
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.RampCondition)
                .NotNull(), "RampConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.GapCoversCondition)
                .NotNull(), "GapCoversConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.BumpersCondition)
                .NotNull(), "BumpersConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<TransitionsConditionOptions>>(RuleFor(x => x.TransitionsCondition)
                .NotNull(), "TransitionsConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<GeneralConditionOptions>>(RuleFor(x => x.ApproachCondition)
                .NotNull(), "ApproachConditionRequired");
            // Guard rails use a separate state option type, but the check is the same non-null
            // requirement; note the message string is "GuardsRailsConditionRequired", so search
            // for it by that exact spelling.
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralStateOptions>>(RuleFor(x => x.GuardRailsCondition)
                .NotNull(), "GuardsRailsConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.FoundationOverallCondition)
                .NotNull(), "FoundationOverallConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.FoundationDrainageCondition)
                .NotNull(), "FoundationDrainageConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<GeneralConditionOptions>>(RuleFor(x => x.LoadCellOverallCondition)
                .NotNull(), "LoadCellOverallConditionRequired");
            // Load cell wiring has its own option type, yet it is validated only for presence,
            // like every other load cell component listed after it.
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<LoadCellWiringConditionOptions>>(RuleFor(x => x.LoadCellWiringCondition)
                .NotNull(), "LoadCellWiringConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.LoadCellConduitCondition)
                .NotNull(), "LoadCellConduitConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.LoadCellReceiverCondition)
                .NotNull(), "LoadCellReceiverConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.LoadCellJunctionBoxCondition)
                .NotNull(), "LoadCellJunctionBoxConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.CheckRodCondition)
                .NotNull(), "CheckRodConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.TotalizerCondition)
                .NotNull(), "TotalizerConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.BearingCondition)
                .NotNull(), "BearingConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.SuspensionLinkCondition)
                .NotNull(), "SuspensionLinkConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.HydraulicLineCondition)
                .NotNull(), "HydraulicLineConditionRequired");
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<OptionalGeneralConditionOptions>>(RuleFor(x => x.MechanicalPivotCondition)
                .NotNull(), "MechanicalPivotConditionRequired");
            // Indicator condition is the last required selection; a new condition property on the
            // model needs its own rule added here, or a null value for it will pass validation.
            DefaultValidatorOptions.WithMessage<ScaleConditionReportViewModel, PRIRONOR.Certificates.Common.Models.EnumListItem<GeneralConditionOptions>>(RuleFor(x => x.IndicatorCondition)
                .NotNull(), "IndicatorConditionRequired");
        }
    }
}
