/*
 * Lock state for the "IPC/RTC" system control: terminal fields locked, IPC and RTC fields open,
 * LMDC enabled.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.State
{
    public class IpcRtcState : ElectricalComponentsState
    {
        public IpcRtcState(ElectricalComponentDto electricalComponent) : base(electricalComponent)
        {
            TerminalLocked = true;
            IpcRtcLocked = false;
            LMDCLocked = false;
        }
    }
}
