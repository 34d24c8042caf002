/*
 * Mutable read-side record holding computed dynamic repeatability figures and their text verdicts.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;

public record DynamicRepeatabilityTestResultReadModel
{
    #region Value

    /// <summary>
    /// Mean, StandardDeviation and SystematicError are non-nullable, so an unset instance reads
    /// them as 0, not missing.
    /// </summary>
    public decimal Mean { get; set; }

    public decimal StandardDeviation { get; set; }

    public decimal SystematicError { get; set; }

    /// <summary>
    /// The belt speed deviations, observed error and correction factor are nullable, so null means
    /// no value was set.
    /// </summary>
    public decimal? BeltSpeedDeviation { get; set; }

    public decimal? InfeedBeltSpeedDeviation { get; set; }

    public decimal? OutfeedBeltSpeedDeviation { get; set; }

    public string? BeltSpeedDeviationResult { get; set; }

    public string? InfeedBeltSpeedDeviationResult { get; set; }

    public string? OutfeedBeltSpeedDeviationResult { get; set; }

    public string? Result { get; set; }

    public string? MIDResult { get; set; }

    public string? StandardDeviationResult { get; set; }

    public string? SystematicErrorResult { get; set; }

    public DynamicRepeatabilityObservedErrorReadModel? ObservedError { get; set; }

    public decimal? RecommendedCorrectionFactor { get; set; }
    #endregion
}
