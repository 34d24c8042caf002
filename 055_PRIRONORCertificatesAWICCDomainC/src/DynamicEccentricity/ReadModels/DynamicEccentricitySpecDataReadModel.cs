/*
 * Read model exposing a dynamic eccentricity test's repeated weighing count and its optional
 * tolerances.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ReadModels
{
    public class DynamicEccentricitySpecDataReadModel
    {
        public int NumberOrRepeatedWeighings { get; set; }
        public decimal? Tolerance { get; set; }
        public decimal? StandardDeviationTolerance { get; set; }
    }
}
