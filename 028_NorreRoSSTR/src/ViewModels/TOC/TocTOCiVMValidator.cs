/*
 * Rejects TOC screen comments longer than 500 characters with the RuleMaxLen_Comments message.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.SSTR.ViewModels.TOC
{
    public class TocTOCiVMValidator : MiraCalBaseValidator<TocTOCiVM>
    {
        public TocTOCiVMValidator()
        {
            this.RuleFor(x => x.Comments)
                .Length(0, 500).WithMessage("RuleMaxLen_Comments");
        }
    }
}
