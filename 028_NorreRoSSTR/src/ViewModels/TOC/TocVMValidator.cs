/*
 * Caps TOC screen comments at 500 characters, reporting RuleMaxLen_Comments when the limit is
 * exceeded.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.SSTR.ViewModels.TOC
{
    public class TocVMValidator : MiraCalBaseValidator<TocVM>
    {
        public TocVMValidator()
        {
            this.RuleFor(x => x.Comments)
                .Length(0, 500).WithMessage("RuleMaxLen_Comments");
        }
    }
}
