/*
 * Rejects a certification case view model whose list holds more than 20 items, reporting the
 * message key CertificationCaseListQuantityValidation.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Core.ViewModels
{
    public class CertificationCaseViewModelValidator : BaseValidator<CertificationCaseViewModel>
    {
        public CertificationCaseViewModelValidator()
        {
            // ReSharper disable once StringLiteralTypo
            RuleFor(x => x.CertificationCaseList)
                .Must((vm, p) => p.Count <= 20).WithMessage("CertificationCaseListQuantityValidation");
        }
    }
}
