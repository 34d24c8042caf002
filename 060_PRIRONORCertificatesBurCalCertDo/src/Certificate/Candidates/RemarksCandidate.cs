/*
 * Immutable record carrying a certificate candidate's remarks text.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates
{
    /// <summary>
    /// 证书备注表示证书候选者的更多信息。
    /// </summary>
    public record RemarksCandidate
    {
        /// <summary>
        /// Required, so every object initializer must set it.
        /// </summary>
        public required string Remarks { get; init; }
    }
}
