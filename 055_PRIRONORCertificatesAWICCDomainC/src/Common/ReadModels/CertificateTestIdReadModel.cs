/*
 * Flat, mutable copy of a certificate test id, with the stage held as a string.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public class CertificateTestIdReadModel
    {
        public string Stage { get; set; }
        public string ArticleId { get; set; }
        public int LaneNumber { get; set; }
        public int ConveyorNumber { get; set; }
    }
}
