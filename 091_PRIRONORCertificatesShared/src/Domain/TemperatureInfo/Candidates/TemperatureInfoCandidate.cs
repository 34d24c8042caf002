using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.TemperatureInfo.Candidates
{
    /// <summary>
    /// Candidate for ambient temperature
    /// </summary>
    public record TemperatureInfoCandidate
    {
        /// <summary>
        /// Temperature Coefficient
        /// </summary>
        public decimal TemperatureCoefficient { get; init; } = 0M;
        /// <summary>
        /// Temperature Range On Site
        /// </summary>
        public decimal TemperatureRangeOnSite { get; init; } = 0M;
        /// <summary>
        /// Units of measure
        /// </summary>
        public TemperatureUnitsOfMeasure UnitsOfMeasure { get; init; }
    }
}
