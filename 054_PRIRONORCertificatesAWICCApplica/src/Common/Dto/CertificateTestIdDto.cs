/*
 * Carries the values that identify one certificate test: its stage, article id, lane number and
 * conveyor number.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class CertificateTestIdDto
    {
        public string Stage { get; set; }
        public string ArticleId { get; set; }
        public int LaneNumber { get; set; }
        public int ConveyorNumber { get; set; }
    }
}
