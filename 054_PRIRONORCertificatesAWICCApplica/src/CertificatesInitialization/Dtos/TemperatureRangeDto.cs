/*
 * Holds optional temperature settings for a device: a coefficient, an on-site range and a unit
 * name, each nullable.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;

public sealed class TemperatureRangeDto
{
    public decimal? TemperatureCoefficient { get; set; }
    public RangedNumeric? TemperatureRangeOnSite { get; set; }
    public string? TemperatureUnitOfMeasure { get; set; }
}
