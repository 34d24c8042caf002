/*
 * Extends a test point with its number, tare, deviation and single reading, plus a flag that marks
 * it as a sensitivity point.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class LinearityTestPoint : TestPoint
    {
        public int PointNumber { get; set; }

        public DecimalDisplay Tare { get; set; }

        public bool IsSensitivity { get; set; }

        public DecimalDisplay Deviation { get; set; }

        public TestReading Reading { get; set; }
    }
}
