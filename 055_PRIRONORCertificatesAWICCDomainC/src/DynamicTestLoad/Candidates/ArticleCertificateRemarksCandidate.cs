namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// The remark printed on the certificate for packages tested without eccentricity: a reason (a name of
    /// NoEccentricityTestReason) and its explanation.
    /// </summary>
    public class ArticleCertificateRemarksCandidate
    {
        public string Reason { get; set; }
        public string ReasonExplanation { get; set; }
    }
}
