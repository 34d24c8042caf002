/*
 * Carries a temperature's degrees and unit display name to callers.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;

public sealed class TemperatureDto
{
   public decimal Degrees { get; set; }
   public string UnitOfMeasure { get; set; }
}
