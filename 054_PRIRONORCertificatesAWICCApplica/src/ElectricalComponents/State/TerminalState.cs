/*
 * Lock state for the "Terminal" system control: terminal fields open, IPC and RTC fields locked,
 * LMDC locked.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.State
{
    public class TerminalState : ElectricalComponentsState
    {
        public TerminalState(ElectricalComponentDto electricalComponent) : base(electricalComponent)
        {
            TerminalLocked = false;
            IpcRtcLocked = true;
            LMDCLocked = true;

        }
    }
}
