/*
 * Result of the units change: the units and the on-site range, with each value wrapped in a
 * Lockable.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries;
public record ChangeTemperatureRangeUoMResponse
{
  public Lockable<TemperatureUnitsOfMeasure> UnitsOfMeasure { get; init; }
  public Lockable<RangedNumeric> TemperatureRangeOnSite { get; init; }
}
