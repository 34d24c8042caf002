/*
 * Holds a reason and an explanation of it as two plain strings with no checks.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos
{
    public class ArticleCertificateRemarksDto
    {
        public string Reason { get; set; }
        public string ReasonExplanation { get; set; }
    }
}
