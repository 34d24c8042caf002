/*
 * Requires a readings count on the conductivity screen. It reports the relay message when
 * StoredOption is RelayReading and the channel message under any other option.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class M800M300ISMConductivityVMValidator : MiraCalBaseValidator<M800M300ISMConductivityVM>
    {
        public M800M300ISMConductivityVMValidator()
        {
            RuleFor(x => x.ReadingsCount).NotEmpty().WithMessage("{0}", vm => vm.StoredOption == Options.RelayReading ? "RuleReq_RelayReadings" : "RuleReq_ChannelReadings");
        }

    }
}
