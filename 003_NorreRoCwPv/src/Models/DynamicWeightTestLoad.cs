/*
 * A dynamic-weight test entry. It adds tolerance, a zero-based test point, product details, speed
 * and a weighing count to the base test load, and DynamicWeightCalculations fills these fields.
 */
namespace NorreRo.CwPv.Models
{
    public class DynamicWeightTestLoad : Core.Models.TestLoad
    {
        public double? Tolerance { get; set; }
        public int TestPoint { get; set; }
        public string Product { get; set; }
        public string ProductNumber { get; set; }
        public double Speed { get; set; }
        public int NumberOfWeighings { get; set; }
    }
}
