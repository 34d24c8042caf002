/*
 * Checks a whole temperature test. Every field must be verified, and at least one of as-found or
 * as-left must be chosen; that rule is attached to both flags so the message can show on either
 * one.
 */
using FluentValidation;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class TemperatureTestViewModelValidator : DkdTestValidator<TemperatureTestViewModel>
    {
        public TemperatureTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");

            RuleFor(x => x.PerformAsFound)
                .Must((vm, x) => vm.PerformAsFound || vm.PerformAsLeft).WithMessage("AsFoundOrAsLeftSelected");

            RuleFor(x => x.PerformAsLeft)
                .Must((vm, x) => vm.PerformAsFound || vm.PerformAsLeft).WithMessage("AsFoundOrAsLeftSelected");
        }
    }
}
