/*
 * Holds the static eccentricity setup, keeping the current test load and MPE beside their original
 * values.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity
{
    [Serializable]
    public sealed class StaticEccentricitySetupDataModel
    {
        public AwiccTestLoadDataModel? TestLoad { get; set; }

        /// <summary>
        /// Kept next to TestLoad so the first value survives when the load is changed.
        /// </summary>
        public AwiccTestLoadDataModel? OriginalTestLoad { get; set; }

        /// <summary>
        /// Holds the MPE as first set, in the same way that OriginalTestLoad holds the first load.
        /// </summary>
        public NumericDataModel? OriginalMpe { get; set; }

        public NumericDataModel? Mpe { get; set; }
    }
}
