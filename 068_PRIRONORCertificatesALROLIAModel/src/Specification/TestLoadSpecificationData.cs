/*
 * Holds a test point number with its test load and tolerance, all as non-nullable numbers.
 */
using System;

namespace PRIRONOR.Certificates.ALROLIA.Models.Specification
{
    [Serializable]
    public class TestLoadSpecificationData
    {
        public int TestPoint { get; set; }

        public double TestLoad { get; set; }

        public double Tolerance { get; set; }
    }
}
