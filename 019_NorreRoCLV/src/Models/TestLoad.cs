/*
 * Extends the core test load with an optional tolerance, null when unset.
 */
namespace NorreRo.CLV.Models
{
    public class TestLoad : NorreRo.Core.Models.TestLoad
    {
        public double? Tolerance { get; set; }
    }
}
