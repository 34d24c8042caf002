/*
 * A mutable holder for optional temperature settings. Both decimals are nullable, and the unit
 * string has no default.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;

public sealed class TemperatureRangeCandidate
{
    public decimal? TemperatureCoefficient { get; set; }

    public decimal? TemperatureRangeOnSite { get; set; }

    public string TemperatureUnitOfMeasure { get; set; }
}
