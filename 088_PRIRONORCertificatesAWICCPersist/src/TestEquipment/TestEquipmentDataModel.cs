/*
 * Holds the test equipment record: an id, the weight sets and the additional equipment.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment
{
    [Serializable]
    public class TestEquipmentDataModel
    {
        public long Id { get; set; }
        
        public WeightSetsEquipmentDataModel? WeightSetsEquipment { get; set; }
        
        public AdditionalEquipmentSetDataModel? AdditionalEquipment { get; set; }
    }
}
