/*
 * Bundles one input object per component kind (Ipc, Rtc, load cell, motor, terminal, system
 * control, junction box); each property starts as a new empty instance, so a fresh candidate has
 * no null parts.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates
{
    public class ElectricalComponentCandidate
    {
        public IpcCandidate Ipc { get; set; } = new();
        public RtcCandidate Rtc { get; set; } = new();
        public LoadCellCandidate LoadCell { get; set; } = new();
        public MotorCandidate Motor { get; set; } = new();
        public TerminalCandidate Terminal { get; set; } = new();
        public SystemControlCandidate SystemControl { get; set; } = new();
        public JunctionBoxCandidate JunctionBox { get; set; } = new();
    }
}
