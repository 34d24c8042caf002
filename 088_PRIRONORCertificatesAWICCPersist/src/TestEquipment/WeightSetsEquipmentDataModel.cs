/*
 * Holds the chosen weight sets, whether conventional mass values are used, and whether to keep the
 * selection for the next certificate.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment
{
    [Serializable]
    public class WeightSetsEquipmentDataModel
    {
        /// <summary>
        /// Typed as IEnumerable, so it may be enumerated more than once and this type does not
        /// guarantee a materialised collection.
        /// </summary>
        public IEnumerable<WeightSetDataModel>? WeightSets { get; set; }
        
        public bool UseCmv { get; set; }

        public bool StoreForNextCertificate { get; set; }
    }
}
