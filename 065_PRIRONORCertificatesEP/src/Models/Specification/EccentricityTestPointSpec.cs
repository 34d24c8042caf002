/*
 * Extends a test point with a load receptor position, a platform shape and a flag for applying
 * tare.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class EccentricityTestPointSpec : TestPointSetupSpec
    {
        public PositionSpec LoadReceptor { get; set; }

        public PlatformShapeSpec Shape { get; set; }

        public bool UseTare { get; set; }
    }
}
