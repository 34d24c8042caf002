/*
 * Unvalidated input that pairs a degree value with a unit name; AmbientTemperature turns each one
 * into a Temperature.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates
{
    public class TemperatureCandidate
    {
        public decimal Degrees { get; set; }
        public string UnitOfMeasure { get; set; }
    }
}
