/*
 * Wraps a read-only collection of temperature unit names for transport.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;

public sealed class TemperatureUnitsDto
{
   public IReadOnlyCollection<string> TemperatureUnits { get; init; }
}
