/*
 * Holds the equipment-safety section of the maintenance checklist as a single nullable text value.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    [Serializable]
    public class EquipmentSafetyDataModel
    {
        public string? SafetyInspection { get; set; }
    }
}
