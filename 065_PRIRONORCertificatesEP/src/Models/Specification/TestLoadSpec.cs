/*
 * Holds a test load value and an optional Cmv value.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class TestLoadSpec
    {
        public decimal Load { get; set; }

        public decimal? Cmv { get; set; }
    }
}
