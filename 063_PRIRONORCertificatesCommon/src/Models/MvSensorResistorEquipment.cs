/*
 * Titrator equipment type with no state of its own; both constructors only defer to
 * TitratorEquipmentBase.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
    public class MvSensorResistorEquipment : TitratorEquipmentBase
    {
        public MvSensorResistorEquipment()
        {
            
        }

        public MvSensorResistorEquipment(Equipment equipment)
            : base(equipment)
        {
        }
    }
}
