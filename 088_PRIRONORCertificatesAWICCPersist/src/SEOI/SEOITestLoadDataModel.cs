/*
 * Describes one planned SEOI test load: its position, its value and the weights that make it up.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI
{
    [Serializable]
    public class SEOITestLoadDataModel
    {
        /// <summary>
        /// Position of the load within the setup's load list.
        /// </summary>
        public int Position { get; set; }
        
        public RangedNumericDataModel? Value { get; set; }
        
        /// <summary>
        /// Identifies the weights combined to build this load, and may be null when none are
        /// recorded.
        /// </summary>
        public IReadOnlyCollection<WeightIdDataModel>? WeightIds { get; set; }
    }
}
