/*
 * One correction-factor indication: a weight, an article id, and as-found and as-left values, all
 * nullable.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class CorrectionFactorIndicationSpecData
{
    public decimal? Weight { get; set; }

    public string? ArticleId { get; set; }

    public decimal? AsFoundValue { get; set; }

    public decimal? AsLeftValue { get; set; }
}
