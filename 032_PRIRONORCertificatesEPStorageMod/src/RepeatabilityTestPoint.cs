/*
 * Extends a test point with its readings, which start empty and can be replaced only during
 * initialization. It also holds tare, smallest net weight, mean, standard deviation, minimum
 * weight and assessment values, the IsRule41dApplied flag and the tare vessel.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class RepeatabilityTestPoint : TestPoint
    {
        public Collection<TestReading> Readings { get; init; } = new();

        public DecimalDisplay Tare { get; set; }
        public DecimalDisplay SmallestNetWeight { get; set; }

        public DecimalDisplay Mean { get; set; }

        public DecimalDisplay StdDev { get; set; }

        public DecimalDisplay MinWeight { get; set; }

        public DecimalDisplay Assessment { get; set; }

        public bool IsRule41dApplied { get; set; }

        public TareVessel TareVessel { get; set; }
    }
}
