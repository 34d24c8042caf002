/*
 * Declares FluentValidation rules for the initial-tests view model. Every initial and as-left
 * condition selection must be non-null, across documentation, cabinet, background radiation
 * reading, safety interlock, alarm and beacon operation, radiation levels and running status. Each
 * matching comment is capped at 100 characters. Each rule sets its own message string, so a
 * failure names the property that broke it.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.XrSc.ViewModels
{
    public class InitialTestsViewModelValidator : MiraCalBaseValidator<InitialTestsViewModel>
    {
        /// <summary>
        /// All rules are registered once in the constructor, and each RuleFor chain forms a
        /// separate rule bound to one property.
        /// </summary>
        public InitialTestsViewModelValidator()
        {
            // NotNull only requires that some selection exists; it does not check which value was
            // chosen.
            RuleFor(x => x.DocumentationInitialConditionItem).NotNull()
                .WithMessage("DocumentationInitialConditionRequired");

            RuleFor(x => x.CabinetInitialConditionItem).NotNull()
                .WithMessage("CabinetInitialConditionRequired");

            RuleFor(x => x.BackgroundRadiationReadingInitialConditionItem).NotNull()
                .WithMessage("BackgroundRadiationReadingInitialConditionRequired");

            // As-left items get the same non-null check as the initial ones, so both the initial
            // and the as-left selection must be present before the model passes.
            RuleFor(x => x.DocumentationAsLeftConditionItem).NotNull()
                .WithMessage("DocumentationAsLeftConditionRequired");

            RuleFor(x => x.CabinetAsLeftConditionItem).NotNull()
                .WithMessage("CabinetAsLeftConditionRequired");

            RuleFor(x => x.BackgroundRadiationReadingAsLeftConditionItem).NotNull()
                .WithMessage("BackgroundRadiationReadingAsLeftConditionRequired");

            // Length(0, 100) is inclusive, so a 100-character comment passes and a 101-character
            // one fails. FluentValidation's length check skips null, so a missing comment passes,
            // and the lower bound of 0 also admits an empty string.
            RuleFor(x => x.DocumentationComments).Length(0, 100)
                .WithMessage("DocumentationCommentsValidation");

            RuleFor(x => x.CabinetComments).Length(0, 100)
                .WithMessage("CabinetCommentsValidation");

            RuleFor(x => x.BackgroundRadiationReadingComments).Length(0, 100)
                .WithMessage("BackgroundRadiationReadingCommentsValidation");

            // The second group repeats the same non-null pattern for the safety interlock, alarm
            // and beacon, radiation level and running status selections.
            RuleFor(x => x.SafetyInterlockInitialConditionItem).NotNull()
                .WithMessage("SafetyInterlockInitialConditionRequired");

            RuleFor(x => x.AlarmAndBeaconOperationInitialConditionItem).NotNull()
                .WithMessage("AlarmAndBeaconOperationInitialConditionRequired");

            RuleFor(x => x.RadiationLevelsInitialConditionItem).NotNull()
                .WithMessage("RadiationLevelsInitialConditionRequired");

            RuleFor(x => x.RunningStatusInitialConditionItem).NotNull()
                .WithMessage("RunningStatusInitialConditionRequired");

            RuleFor(x => x.SafetyInterlockAsLeftConditionItem).NotNull()
                .WithMessage("SafetyInterlockAsLeftConditionRequired");

            RuleFor(x => x.AlarmAndBeaconOperationAsLeftConditionItem).NotNull()
                .WithMessage("AlarmAndBeaconOperationAsLeftConditionRequired");

            RuleFor(x => x.RadiationLevelsAsLeftConditionItem).NotNull()
                .WithMessage("RadiationLevelsAsLeftConditionRequired");

            RuleFor(x => x.RunningStatusAsLeftConditionItem).NotNull()
                .WithMessage("RunningStatusAsLeftConditionRequired");

            // These comment limits are written out separately for each property, so changing one
            // rule's 100 leaves the others unchanged.
            RuleFor(x => x.SafetyInterlockComments).Length(0, 100)
                .WithMessage("SafetyInterlockCommentsValidation");

            RuleFor(x => x.AlarmAndBeaconOperationComments).Length(0, 100)
                .WithMessage("AlarmAndBeaconOperationCommentsValidation");

            RuleFor(x => x.RadiationLevelsComments).Length(0, 100)
                .WithMessage("RadiationLevelsCommentsValidation");

            RuleFor(x => x.RunningStatusComments).Length(0, 100)
                .WithMessage("RunningStatusCommentsValidation");
        }
    }
}
