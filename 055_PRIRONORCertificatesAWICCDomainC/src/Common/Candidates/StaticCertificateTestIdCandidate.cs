/*
 * Identifies a static test by stage, lane and conveyor only; stage defaults to null.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates
{
    public class StaticCertificateTestIdCandidate
    {
        public string Stage { get; set; } = null;
        public int LaneNumber { get; set; }
        public int ConveyorNumber { get; set; }
    }
}
