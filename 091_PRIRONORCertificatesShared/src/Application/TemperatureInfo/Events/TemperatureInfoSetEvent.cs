/*
 * Immutable application event that carries temperature settings: an optional coefficient, an
 * optional on-site range and the units of measure.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Events;
public record TemperatureInfoSetEvent
  : IApplicationEvent
{
  public decimal? TemperatureCoefficient { get; init; }
  public decimal? TemperatureRangeOnSite { get; init; }
  public TemperatureUnitsOfMeasure UnitsOfMeasure { get; init; }
}
