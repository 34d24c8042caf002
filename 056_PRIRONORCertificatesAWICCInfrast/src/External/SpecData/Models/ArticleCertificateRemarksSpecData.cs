namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

/// <summary>
/// Why the packages were tested without eccentricity: the reason's name and its explanation.
/// </summary>
[Serializable]
public class ArticleCertificateRemarksSpecData
{
    public string? Reason { get; set; }

    public string? ReasonExplanation { get; set; }
}
