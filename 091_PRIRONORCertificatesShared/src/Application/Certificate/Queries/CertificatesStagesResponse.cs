using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Application.Certificate.Queries;

/// <summary>
/// The stages the current certificate holds.
/// </summary>
public record CertificatesStagesResponse
{
    public CertificateStages Stages { get; init; }
}
