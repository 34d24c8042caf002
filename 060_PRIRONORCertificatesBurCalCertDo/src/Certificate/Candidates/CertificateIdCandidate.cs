namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates
{
    /// <summary>
    /// 证书编号更新命令请求。
    /// </summary>
    /// <param name="CertificateId">证书编号。</param>
    /// <param name="TechnicianName">检定员。</param>
    public record CertificateIdCandidate(string CertificateId, string TechnicianName);
}
