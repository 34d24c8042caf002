/*
 * Validates the GPRO500 system-definition screen. The application questionnaire must be non-empty
 * and at most 100 characters, and both rules run only while the root CustomerVM reports a valid
 * model.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemDefinition_GPRO500_VMValidator : MiraCalBaseValidator<SystemDefinition_GPRO500_VM>
    {
        public SystemDefinition_GPRO500_VMValidator()
        {
            RuleFor(x => x.ApplicationQuestionnaire)
                .NotEmpty()
                .When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false, ApplyConditionTo.AllValidators)
                .WithMessage("RuleReq_ApplicationQuestionnaire")
                .Length(0, 100)
                .When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false, ApplyConditionTo.AllValidators)
                .WithMessage("RuleMaxLen_ApplicationQuestionnaire");
        }
    }
}
