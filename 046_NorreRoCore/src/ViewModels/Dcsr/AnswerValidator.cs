/*
 * Checks an answer's text against its optional maximum length using FluentValidation, skipping
 * empty text or an unset limit, and fills the translated message with that limit.
 */
using FluentValidation;
using NorreRo.Core.Common;
using System;

namespace NorreRo.Core.ViewModels.Dcsr
{
    public class AnswerValidator : MiraCalBaseValidator<AnswerViewModel>
    {
        public AnswerValidator()
        {
            RuleFor(a => a.AnswerText)
                .Must((vm, s) => s.Length <= vm.MaxLength)
                   .When(x => !String.IsNullOrEmpty(x.AnswerText) && x.MaxLength != null)
                     .WithMessage("{0}", vm => string.Format(vm.Translations["AnswerTextRange"], vm.MaxLength ?? 0));
        }
    }
}
