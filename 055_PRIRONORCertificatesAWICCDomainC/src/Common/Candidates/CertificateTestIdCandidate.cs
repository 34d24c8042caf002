/*
 * Plain settable input naming a test by stage, article, lane and conveyor; stage and article
 * default to null.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates
{
    public class CertificateTestIdCandidate
    {
        public string Stage { get; set; } = null;
        public string ArticleId { get; set; } = null;
        public int LaneNumber { get; set; }
        public int ConveyorNumber { get; set; }
    }
}
