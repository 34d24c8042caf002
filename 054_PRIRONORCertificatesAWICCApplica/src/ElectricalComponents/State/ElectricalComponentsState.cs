/*
 * Default lock state for the electrical component DTO. Its three flags tell the state manager
 * which field groups to clear and lock. The base constructor locks only LMDC, and subclasses
 * reassign the flags after it runs.
 */
using System;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.State
{
    public class ElectricalComponentsState : AbstractState<ElectricalComponentDto>
    {
        public bool IpcRtcLocked { get; internal set; }
        public bool TerminalLocked { get; internal set; }
        public bool LMDCLocked { get; internal set; }

        public ElectricalComponentsState(ElectricalComponentDto electricalComponent) : base(electricalComponent)
        {
            if (electricalComponent == null)
                throw new ArgumentNullException(nameof(electricalComponent));

            // Subclass constructors run after this line, so their own LMDCLocked value replaces
            // this one.
            LMDCLocked = true;
        }

        /// <summary>
        /// Compares only the IPC/RTC and terminal flags. LMDCLocked and the wrapped DTO are
        /// ignored, and a subclass instance can equal any state with the same two flags.
        /// </summary>
        public override bool Equals(object obj)
        {
            var state = obj as ElectricalComponentsState;
            return state != null &&
                   IpcRtcLocked == state.IpcRtcLocked &&
                   TerminalLocked == state.TerminalLocked;
        }

        public override int GetHashCode()
        {
            var hashCode = 607621239;
            hashCode = hashCode * -1521134295 + IpcRtcLocked.GetHashCode();
            hashCode = hashCode * -1521134295 + TerminalLocked.GetHashCode();
            return hashCode;
        }
    }
}
