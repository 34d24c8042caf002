/*
 * Holds the repeatability test setup: the current load, the load as first set, and the MPE.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability
{
    [Serializable]
    public class StaticRepeatabilityTestSetupDataModel
    {
        public AwiccTestLoadDataModel? TestLoad { get; set; }
        
        /// <summary>
        /// Keeps the first load while TestLoad may later be changed.
        /// </summary>
        public AwiccTestLoadDataModel? OriginalTestLoad { get; set; }
        
        public NumericDataModel? Mpe { get; set; }
    }
}
