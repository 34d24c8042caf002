/*
 * Identifies a tare vessel by id and a text description.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class TareVesselSpec
    {
        public string Id { get; set; }

        public string Desc { get; set; }
    }
}
