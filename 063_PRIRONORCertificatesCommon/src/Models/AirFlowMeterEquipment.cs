using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// An air flow meter used as titrator test equipment; beside the common fields it keeps its model type.
    /// </summary>
    public class AirFlowMeterEquipment : TitratorEquipmentBase
    {
        public AirFlowMeterEquipment()
        {
        }

        public AirFlowMeterEquipment(Equipment equipment)
            : base(equipment)
        {
            ModelType = equipment.ModelType;
        }

        public string ModelType { get; set; }

        public override Equipment GetSaveableEquipment()
        {
            var equipment = base.GetSaveableEquipment();
            equipment.ModelType = ModelType;
            return equipment;
        }
    }
}
