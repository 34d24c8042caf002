/*
 * Rejects a channel reading entry whose simulated value, actual reading or unit of measure is
 * empty, and reports a separate message string for each missing field.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class ChannelReadingEntryVMValidator : MiraCalBaseValidator<ChannelReadingEntryVM>
    {
        public ChannelReadingEntryVMValidator()
        {
            RuleFor(x => x.SimulatedValue).NotEmpty().WithMessage("RuleReq_SimulatedValue");
            RuleFor(x => x.ActualReadingValue).NotEmpty().WithMessage("RuleReq_ActualReadingValue");
            RuleFor(x => x.UoM).NotEmpty().WithMessage("RuleReq_UoM");
        }
    }
}
