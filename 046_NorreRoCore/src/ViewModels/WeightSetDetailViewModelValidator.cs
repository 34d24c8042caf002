/*
 * Validates a weight set detail view model with FluentValidation rules. Most rules ignore the
 * property value and pass or fail on a boolean flag that the view model computes itself. The four
 * rules on SelectedConventional carry a Severity as custom state, which separates blocking errors
 * from warnings.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using Severity = PRIRONOR.Certificates.Common.Utils.Severity;

namespace NorreRo.Core.ViewModels
{
    public class WeightSetDetailViewModelValidator : MiraCalBaseEquipmentDetailValidator<WeightSetDetailViewModel>
    {
        public WeightSetDetailViewModelValidator()
        {
            // The message gets the parent's equipment number and this entry's sort order as
            // arguments, so the failing weight can be identified.
            this.RuleFor(x => x.NominalDisplayValue)
                .Must((vm, x) => vm.IsNominalValid)
                .WithMessage("NominalValidation", vm => vm.ParentViewModel.EquipmentNumber, vm => vm.SortOrder);

            this.RuleFor(x => x.Description)
                .Must((vm, x) => vm.IsDescriptionValid)
                .WithMessage("DescriptionValidation");

            // Uncertainty and SelectedUncertainty check the same flag, so one failure is reported
            // on both properties.
            this.RuleFor(x => x.Uncertainty)
                .Must((vm, x) => vm.IsSelectedUncertaintyValid)
                .WithMessage("UncertaintyValidation");

            this.RuleFor(x => x.SelectedUncertainty)
                .Must((vm, x) => vm.IsSelectedUncertaintyValid)
                .WithMessage("UncertaintyValidation");

            this.RuleFor(x => x.Tolerance)
                .Must((vm, x) => vm.IsToleranceValid)
                .WithMessage("ToleranceValidation");

            // WithState attaches the Severity to the failure so consumers can tell errors from
            // warnings.
            this.RuleFor(x => x.SelectedConventional)
                .Must((vm, m) => vm.IsConventionalRequired)
                .WithState(state => Severity.Error)
                .WithMessage("ConventionalValueIsRequiredValidation");

            this.RuleFor(x => x.SelectedConventional)
                .Must((vm, m) => vm.IsConventionalMissing)
                .WithState(state => Severity.Warning)
                .WithMessage("ConventionalValueMissingValidation");

            this.RuleFor(x => x.SelectedConventional)
                .Must((vm, m) => vm.IsConventionalInRange)
                .WithState(state => Severity.Warning)
                .WithMessage("CmvValidationWarning");

            // A null value is replaced by 1.0 and so passes this rule. The missing case is left to
            // the warning rule above.
            this.RuleFor(x => x.SelectedConventional)
                .Must((vm, p) => p.GetValueOrDefault(1.0).GreaterThanOrAlmostEqual(0))
                .WithState(state => Severity.Error)
                .WithMessage("ConventionalMustBeGreaterThanZero");
        }
    }
}
