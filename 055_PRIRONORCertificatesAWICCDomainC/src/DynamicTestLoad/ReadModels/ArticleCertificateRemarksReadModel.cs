/*
 * A plain mutable read model that holds two strings: a remark reason and its explanation.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels
{
    public class ArticleCertificateRemarksReadModel
    {
        public string Reason { get; set; }
        public string ReasonExplanation { get; set; }
    }

}
