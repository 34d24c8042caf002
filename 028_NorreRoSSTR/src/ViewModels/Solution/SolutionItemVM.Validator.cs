/*
 * Validates one solution item. The use-by date, lot number and concentration are required, and the
 * lot number may be at most 15 characters.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.SSTR.ViewModels.Solution
{
    public class SolutionItemVMValidator : MiraCalBaseValidator<SolutionItemVM>
    {
        public SolutionItemVMValidator()
        {
            this.RuleFor(x => x.UseByDate).NotEmpty().WithMessage("RuleReq_UseByDate");
            this.RuleFor(x => x.LotNo).NotEmpty().WithMessage("RuleReq_LotNo")
                .Length(0, 15).WithMessage("RuleMaxLen_LotNo");
            // The range check passes when there is no value, which leaves that case to NotEmpty.
            // Example: 10000 fails, while -9999.9999 passes.
            this.RuleFor(x => x.ConcentrationValue).NotEmpty().WithMessage("RuleReq_Concentration")
                .Must((vm, x) => x.HasValue ? x >= -9999.9999M && x <= 9999.9999M : true).WithMessage("RuleRange_Concentration");
        }
    }
}
