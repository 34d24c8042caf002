/*
 * Defines the validation rules for the final step. The certification date must be set and not
 * later than today. The next certification date must be set and no earlier than tomorrow. Remarks
 * must be blank or within the field length limit.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;
using FluentValidation.Validators;

namespace NorreRo.Titrator.ViewModels.Final
{
    public class FinalViewModelValidation : MiraCalBaseValidator<FinalViewModel>
    {
        public FinalViewModelValidation()
        {
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.CertificationDate)
                                                    .Must((vm, p) => p == null ? false : p <= DateTime.Today.Date),
                                                    "CertificationDateValidation");

            // For example, a next date equal to today fails, while tomorrow passes.
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.NextCertificationDate)
                                                    .Must((vm, p) => p == null ? false : p >= DateTime.Today
                                                                                                    .Date
                                                                                                    .AddDays(1)),
                                                    "NextCertificationDateValidation");
            // Blank or whitespace-only remarks pass whatever their length, because the check
            // succeeds before the length test is reached.
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.Remarks)
                                                           .Must((vm, p) => string.IsNullOrWhiteSpace(p) || p.Length <= FinalViewModel.RemarksFieldLenght),
                                                           "NextCertificationDateValidation");
        }
    }
}
