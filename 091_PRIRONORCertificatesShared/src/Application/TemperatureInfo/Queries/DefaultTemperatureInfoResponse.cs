/*
 * Default temperature settings returned by the default-info query: the coefficient and on-site
 * range as ranged numerics, plus units, each wrapped in a Lockable.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries;
public record DefaultTemperatureInfoResponse
{
  public Lockable<RangedNumeric> TemperatureCoefficient { get; init; }
  public Lockable<RangedNumeric> TemperatureRangeOnSite { get; init; }
  public Lockable<TemperatureUnitsOfMeasure> UnitsOfMeasure { get; init; }
}
