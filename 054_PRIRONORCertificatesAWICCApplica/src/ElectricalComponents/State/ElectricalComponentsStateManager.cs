/*
 * Chooses a lock state from the DTO's system control type and then rewrites the DTO's lockable
 * fields to match it. EvaluateObjectState picks the state and passes it to a base-class overload.
 * EvaluateObject reads dto.CurrentState, so it needs a state to be attached already. Each locked
 * field is replaced by a new Lockable holding an empty string or false. Each unlocked field keeps
 * its value but is rewrapped with the lock flag set to false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;


namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.State
{
    public class ElectricalComponentsStateManager : StateManagerEvaluator<ElectricalComponentDto>
    {
        public override Task<ElectricalComponentDto> EvaluateObjectState(ElectricalComponentDto dto, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            // Matching is exact and case-sensitive; null, empty or any other string takes the
            // default branch, which locks only LMDC.
            switch (dto.SystemControl.Type)
            {
                // With "Terminal", the IPC and RTC fields are cleared and locked, the terminal
                // fields stay editable, and LMDCEnabled ends up false.
                case "Terminal":
                    return EvaluateObjectState(new TerminalState(dto), cancellationToken);
                // With "IPC/RTC", the terminal fields are cleared and locked, the IPC and RTC
                // fields stay editable, and LMDCEnabled ends up true.
                case "IPC/RTC":
                    return EvaluateObjectState(new IpcRtcState(dto), cancellationToken);
                default:
                    return EvaluateObjectState(new ElectricalComponentsState(dto), cancellationToken);

            }
        }

        public override Task<ElectricalComponentDto> EvaluateObject(ElectricalComponentDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));



            // When the group is locked, the ternary never reads the old value and it is discarded.
            // The state's flag is passed as the second argument, so every terminal field carries
            // the group's lock status.
            dto.Terminal.AssetNumber = new Shared.Types.Lockable<string>(dto.CurrentState.TerminalLocked ? String.Empty : dto.Terminal.AssetNumber.Value, dto.CurrentState.TerminalLocked);
            dto.Terminal.Manufacturer = new Shared.Types.Lockable<string>(dto.CurrentState.TerminalLocked ? String.Empty : dto.Terminal.Manufacturer.Value, dto.CurrentState.TerminalLocked);
            dto.Terminal.Model = new Shared.Types.Lockable<string>(dto.CurrentState.TerminalLocked ? String.Empty : dto.Terminal.Model.Value, dto.CurrentState.TerminalLocked);
            dto.Terminal.SerialNo = new Shared.Types.Lockable<string>(dto.CurrentState.TerminalLocked ? String.Empty : dto.Terminal.SerialNo.Value, dto.CurrentState.TerminalLocked);
            dto.Terminal.SoftwareVersion = new Shared.Types.Lockable<string>(dto.CurrentState.TerminalLocked ? String.Empty : dto.Terminal.SoftwareVersion.Value, dto.CurrentState.TerminalLocked);


            // The IPC group follows IpcRtcLocked; under TerminalState all five of these fields
            // become empty and locked.
            dto.Ipc.AppSoftVersion = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Ipc.AppSoftVersion.Value, dto.CurrentState.IpcRtcLocked);
            dto.Ipc.Manufacturer = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Ipc.Manufacturer.Value, dto.CurrentState.IpcRtcLocked);
            dto.Ipc.Model = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Ipc.Model.Value, dto.CurrentState.IpcRtcLocked);
            dto.Ipc.OperatingSystem = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Ipc.OperatingSystem.Value, dto.CurrentState.IpcRtcLocked);
            dto.Ipc.OperationSystemRevision = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Ipc.OperationSystemRevision.Value, dto.CurrentState.IpcRtcLocked);

            // RTC booleans reset to false and RTC strings to empty when locked, under the same
            // IpcRtcLocked flag as the IPC group.
            dto.Rtc.FimModule = new Shared.Types.Lockable<bool>((dto.CurrentState.IpcRtcLocked ? false : dto.Rtc.FimModule.Value), dto.CurrentState.IpcRtcLocked);
            dto.Rtc.IoExtension = new Shared.Types.Lockable<bool>((dto.CurrentState.IpcRtcLocked ? false : dto.Rtc.IoExtension.Value), dto.CurrentState.IpcRtcLocked);
            dto.Rtc.Model = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Rtc.Model.Value, dto.CurrentState.IpcRtcLocked);
            dto.Rtc.Version = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Rtc.Version.Value, dto.CurrentState.IpcRtcLocked);
            dto.Rtc.SerialNumber = new Shared.Types.Lockable<string>(dto.CurrentState.IpcRtcLocked ? String.Empty : dto.Rtc.SerialNumber.Value, dto.CurrentState.IpcRtcLocked);

            // Motor, Loadcell, SystemControl and JunctionBox are not touched. Only this switch is
            // derived: in the default state LMDCLocked is true, so LMDCEnabled becomes false.
            dto.LMDCEnabled = !dto.CurrentState.LMDCLocked;
            

            // Returns the same, now changed instance in a completed task.
            return Task.FromResult(dto);
        }
    }
}
