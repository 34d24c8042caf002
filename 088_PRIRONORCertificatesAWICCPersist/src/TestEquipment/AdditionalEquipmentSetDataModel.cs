/*
 * Groups the additional equipment chosen for a certificate, with a flag asking for it to be reused
 * on the next one.
 */
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment
{
    [Serializable]
    public class AdditionalEquipmentSetDataModel
    {
        /// <summary>
        /// A concrete ReadOnlyCollection, so callers cannot add or remove items through this
        /// property.
        /// </summary>
        public ReadOnlyCollection<AdditionalEquipmentDataModel>? EquipmentSet { get; set; }
        
        public bool StoreForNextCertificate { get; set; }
    }
}
