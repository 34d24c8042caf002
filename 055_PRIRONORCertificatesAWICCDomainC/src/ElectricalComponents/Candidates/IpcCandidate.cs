/*
 * Carries Ipc input strings with no defaults, so each starts null; as a record, instances with
 * equal values compare equal.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates
{
    public record IpcCandidate
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string OperatingSystem { get; set; }
        public string OperationSystemRevision { get; set; }
        public string AppSoftVersion { get; set; }
    }
}
