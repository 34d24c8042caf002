/*
 * Extends a test reading with its platter location and the deviation recorded for it.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class EccentricityReading : TestReading
    {
        public int PlatterLoc { get; set; }

        public DecimalDisplay Deviation { get; set; }
    }
}
