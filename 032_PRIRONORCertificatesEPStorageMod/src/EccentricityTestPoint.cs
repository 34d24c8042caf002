/*
 * Extends a test point with a tare flag, a maximum deviation and its readings; the readings
 * collection starts empty.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class EccentricityTestPoint : TestPoint
    {
        public bool UseTare { get; set; }

        public DecimalDisplay MaxDeviation { get; set; }

        public Collection<EccentricityReading> Readings { get; set; } = new();
    }
}
