using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// A balance used as titrator test equipment; beside the common fields it keeps its model type.
    /// </summary>
    public class BalanceEquipment : TitratorEquipmentBase
    {
        public BalanceEquipment()
        {
        }

        public BalanceEquipment(Equipment equipment)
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
