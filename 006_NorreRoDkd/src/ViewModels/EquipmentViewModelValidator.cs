/*
 * Rejects an equipment view model unless both its weight-set and thermometer selection flags are
 * true, attaching a separate message key to each failing rule.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// Validator for Equipment specification attributes
    /// </summary>
    public class EquipmentViewModelValidator : MiraCalBaseValidator<EquipmentViewModel>
    {
        public EquipmentViewModelValidator()
        {
            // Each rule fails when its flag is false, so both failures can be reported together.
            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.WeightSetSelectionValid).Equal(true),
                "WeightSetSelectionRequired");

            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.ThermometerSelectionValid).Equal(true),
                "ThermometerSelectionRequired");
        }
    }
}
