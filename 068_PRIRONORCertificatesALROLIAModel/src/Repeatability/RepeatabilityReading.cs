/*
 * Holds one repeatability reading with its deviation and tolerance. Result is always present,
 * while ManualResult is nullable and may be left empty.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.Repeatability
{
    [Serializable]
    public class RepeatabilityReading
    {
        public NumberDisplay Reading { get; set; }

        public NumberDisplay Deviation { get; set; }

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult Result { get; set; }

        public IndicationResult? ManualResult { get; set; }
    }
}
