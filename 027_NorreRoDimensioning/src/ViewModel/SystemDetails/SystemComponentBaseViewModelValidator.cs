/*
 * Serves as the shared FluentValidation base for every component validator. Its one rule allows an
 * approval number of at most 25 characters, treating null as empty, so a missing value passes.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    public class SystemComponentBaseViewModelValidator<T> : BaseValidator<T> where T : SystemComponentBaseViewModel
    {
        private const int ApprovalNumberMaxLength = 25;

        public SystemComponentBaseViewModelValidator()
        {
            RuleFor(x => x.ApprovalNumber)
                .Must((vm, p) => (p ?? "").Length <= ApprovalNumberMaxLength)
                .WithMessage("SystemDetailsApprovalNumberRequiredValidation");
        }
    }
}
