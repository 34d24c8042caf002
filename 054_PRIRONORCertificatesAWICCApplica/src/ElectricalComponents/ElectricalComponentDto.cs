/*
 * Holds the electrical component data that the state manager rewrites according to the chosen
 * system control type. It derives from StatefulObject, so a lock state can be attached to it and
 * read back through CurrentState.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.State;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents
{
    public class ElectricalComponentDto : StatefulObject<ElectricalComponentsState>
    {
        /// <summary>
        /// Overwritten by the state manager as the inverse of the current state's LMDCLocked flag.
        /// </summary>
        public bool LMDCEnabled { get; set; }

        /// <summary>
        /// Every sub-object starts as a new instance, so a fresh DTO never has a null component
        /// group.
        /// </summary>
        public RtcDto Rtc { get; set; } = new RtcDto();
        public IpcDto Ipc { get; set; } = new IpcDto();
        public LoadcellDto Loadcell { get; set; } = new LoadcellDto();
        public TerminalDto Terminal { get; set; } = new TerminalDto();
        public MotorDto Motor { get; set; } = new MotorDto();
        public SystemControlDto SystemControl { get; set; } = new SystemControlDto();
        public JunctionBoxDto JunctionBox { get; set; } = new JunctionBoxDto();
    }
}
