/*
 * Temperature reference resistor equipment adds no fields of its own. Its construction and its
 * saved Equipment record come entirely from TitratorEquipmentBase.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
    public class TemperatureReferenceResistorEquipment : TitratorEquipmentBase
    {
        public TemperatureReferenceResistorEquipment()
        {
        }

        public TemperatureReferenceResistorEquipment(Equipment equipment) 
            : base(equipment)
        {
        }

        public override Equipment GetSaveableEquipment()
        {
            return base.GetSaveableEquipment();
        }
    }
}
