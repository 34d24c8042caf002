/*
 * Groups conformity, verification, software and per-lane test results into one object whose base
 * behaviour comes from ValidatableStatefulObject over MidOptionsState; MIDOptionsMappings fills it
 * from MIDOptions by matching member names.
 */
using System.Collections.Generic;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto
{
    public class MIDOptionsDto : ValidatableStatefulObject<MidOptionsState>
    {
        public MiDConformityDto Conformity { get; set; }
        public MIDOptionsVerificationsDto Verifications { get; set; }
        public MIDSoftwareDto Software { get; set; }

        public IReadOnlyCollection<MIDTestItemDto> TestResultsList { get; set; }
    }
}
