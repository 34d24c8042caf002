using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

using NorreRo.Common.Domain.Swagger;

/// <summary>
/// Candidate equipment to use for a certificate's ResistorBox.
/// </summary>
[UseOnSwagger]
public record ResistorBoxCandidate : NorreRo.Common.Domain.Titrators.Equipment.Candidates.EquipmentCandidate
{
    #region Attributes

    /// <summary>
    /// Certified Value.
    /// </summary>
    public decimal CertifiedValue
    {
        // Non-nullable, so a candidate built without it carries 0.
        get;
        init;
    }

    /// <summary>
    /// Uncertainty.
    /// </summary>
    public decimal? Uncertainty
    {
        // Nullable, unlike the other two figures, so a missing uncertainty stays distinguishable
        // from zero.
        get;
        init;
    }

    /// <summary>
    /// Temperature Coefficient.
    /// </summary>
    public decimal TemperatureCoefficient
    {
        get;
        init;
    }

    #endregion
}
