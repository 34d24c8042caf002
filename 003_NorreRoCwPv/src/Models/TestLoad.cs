/*
 * A static test point, used by the corner-load and linearity defaults. It adds tolerance, a test
 * point number and readability to the base test load.
 */
namespace NorreRo.CwPv.Models
{
    public class TestLoad : Core.Models.TestLoad
    {
        public double? Tolerance { get; set; }
        public int TestPoint { get; set; }
        public double Readability { get; set; }
    }
}
