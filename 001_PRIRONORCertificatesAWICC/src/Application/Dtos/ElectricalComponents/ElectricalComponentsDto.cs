/*
 * Groups the five component DTOs (IPC, RTC, terminal, motor and load cell) that
 * ElectricalComponentsMapper turns into an ElectricalComponentsModel. That mapping requires every
 * one of them to be non-null.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents
{
    public class ElectricalComponentsDto
    {
        public IpcElectricalComponentsDto        Ipc      { get; set; }
        public RtcElectricalComponentsDto        Rtc      { get; set; }
        public TerminalElectricalComponentsDto   Terminal { get; set; }
        public MotorElectricalComponentsDto      Motor    { get; set; }
        public LoadcellElectricalComponentsDto   Loadcell { get; set; }
    }
}
