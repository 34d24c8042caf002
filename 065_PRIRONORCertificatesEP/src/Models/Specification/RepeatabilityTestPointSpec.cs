/*
 * Extends a test point with a title, the smallest net weight and the tare vessel used.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class RepeatabilityTestPointSpec: TestPointSetupSpec
    {
        public string Title { get; set; }

        public decimal SmallestNetWeight { get; set; }

        public TareVesselSpec TareVessel { get; set; }
    }
}
