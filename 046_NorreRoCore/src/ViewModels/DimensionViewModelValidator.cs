/*
 * Validates the three values of a dimension view model with the same rules for each. The checks
 * apply only when at least one value is entered or the view model was built with values mandatory.
 * When they apply, each value must be present and lie between 0.001 and 9999 inclusive.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Core.ViewModels
{
    public class DimensionViewModelValidator : MiraCalBaseChildViewModelValidator<DimensionViewModel>
    {
        public DimensionViewModelValidator()
        {
            // ApplyConditionTo.AllValidators makes each When guard every check before it, so a
            // blank, optional dimension produces no errors. For example, height 5 with width and
            // length empty makes width and length required. The range message puts the translated
            // name of the dimension into the translated range template, so 0.0005 or 10000 fails
            // with a message that names Height.
            RuleFor(x => x.Height)
                .Must((vm, p) => p.HasValue)
                .When(vm => vm.AnyDimensionEntered() || vm.ValuesMandatory, ApplyConditionTo.AllValidators)
                .WithMessage("DimensioningValidationMessage")
                .Must((vm, p) => p.HasValue && p.Value >= 0.001 && p.Value <= 9999)
                .When(vm => vm.AnyDimensionEntered() || vm.ValuesMandatory, ApplyConditionTo.AllValidators)
                .WithMessage("{0}", vm => string.Format(vm.GetTranslateMessage("DimensioningBoxValueMustBeInRange"), vm.GetTranslateMessage("DimensioningHeight")));

            // Same checks as for height, with the width label in the range message.
            RuleFor(x => x.Width)
                .Must((vm, p) => p.HasValue)
                .When(vm => vm.AnyDimensionEntered() || vm.ValuesMandatory, ApplyConditionTo.AllValidators)
                .WithMessage("DimensioningValidationMessage")
                .Must((vm, p) => p.HasValue && p.Value >= 0.001 && p.Value <= 9999)
                .When(vm => vm.AnyDimensionEntered() || vm.ValuesMandatory, ApplyConditionTo.AllValidators)
                .WithMessage("{0}", vm => string.Format(vm.GetTranslateMessage("DimensioningBoxValueMustBeInRange"), vm.GetTranslateMessage("DimensioningWidth")));

            // Same checks as for height, with the length label in the range message.
            RuleFor(x => x.Length)
                .Must((vm, p) => p.HasValue)
                .When(vm => vm.AnyDimensionEntered() || vm.ValuesMandatory, ApplyConditionTo.AllValidators)
                .WithMessage("DimensioningValidationMessage")
                .Must((vm, p) => p.HasValue && p.Value >= 0.001 && p.Value <= 9999)
                .When(vm => vm.AnyDimensionEntered() || vm.ValuesMandatory, ApplyConditionTo.AllValidators)
                .WithMessage("{0}", vm => string.Format(vm.GetTranslateMessage("DimensioningBoxValueMustBeInRange"), vm.GetTranslateMessage("DimensioningLength")));
        }
    }
}
