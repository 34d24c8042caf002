/*
 * Requires each relay reading entry to have a reading value, reporting message key
 * RuleReq_RelayReadingValue when it is missing.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class RelayReadingEntryVMValidator : MiraCalBaseValidator<RelayReadingEntryVM>
    {
        public RelayReadingEntryVMValidator()
        {
            RuleFor(x => x.RelayReadingValue).NotEmpty().WithMessage("RuleReq_RelayReadingValue");
        }
    }
}
