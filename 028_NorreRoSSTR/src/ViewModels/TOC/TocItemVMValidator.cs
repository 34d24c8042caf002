/*
 * Validates a TOC item's conductivity: a value is required, and a present value must lie between
 * -9999.9999 and 9999.9999 inclusive, so 10000 fails with RuleRange_Conductivity.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.SSTR.ViewModels.TOC
{
    public class TocItemVMValidator : MiraCalBaseValidator<TocItemVM>
    {
        public TocItemVMValidator()
        {
            this.RuleFor(x => x.ConductivityValue)
                .NotEmpty().WithMessage("RuleReq_Conductivity")
                .Must(
                    (vm, x) => !x.HasValue || x >= -9999.9999m && x <= 9999.9999m).WithMessage(
                        "RuleRange_Conductivity");
        }
    }
}
