/*
 * Free-text reason and explanation recorded as remarks on an article's certificate.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad
{
    public class ArticleCertificateRemarksDataModel
    {
        public string Reason { get; set; }

        public string ReasonExplanation { get; set; }
    }
}
