/*
 * Validates the acceptance screen. Comments may be at most 500 characters, and a report date is
 * required. Each rule reports a message key instead of literal text.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.SSTR.LookupFiles;

namespace NorreRo.SSTR.ViewModels.Acceptance
{
    public class AcceptanceVMValidator : MiraCalBaseValidator<AcceptanceVM>
    {
        public AcceptanceVMValidator()
        {
            DefaultValidatorOptions.WithMessage<AcceptanceVM, string>(RuleFor(x => x.Comments).Length(0, 500), "RuleMaxLen_Comments");
            DefaultValidatorOptions.WithMessage<AcceptanceVM, DateTime?>(RuleFor(x => x.ReportDate).NotEmpty(), "RuleReq_ReportDate");
        }
    }
}
