using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance
{
    [Serializable]
    public class WeighingPerformanceReading
    {
        public NumberDisplay Reading { get; set; }

        public NumberDisplay Deviation { get; set; }

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult? Result { get; set; }

        public NumberDisplay DeltaL { get; set; }

        public NumberDisplay SubstitutionLoad { get; set; }

        public NumberDisplay SubstitutionLoadRounded { get; set; }

        public string SubstitutionLoadType { get; set; }

        public NumberDisplay TestLoad { get; set; }

        public string MakeUpLoadDesc { get; set; }

        /// <summary>
        /// Kept apart from Result so a manual decision can be stored without losing the calculated
        /// result.
        /// </summary>
        public IndicationResult? ManualResult { get; set; }

        public bool IsDecreasing { get; set; }

        // We use this field to print the load name and make up load legend on the certificate
        // only once per test point
        // Even if the test loads are the same on the increasing and decreasing tests
        public bool IsFirstDecreasingLoad { get; set; }
    }
}
