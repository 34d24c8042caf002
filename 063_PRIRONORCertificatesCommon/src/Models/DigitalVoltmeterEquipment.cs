/*
 * Voltmeter equipment that adds only a model type to the titrator equipment base, copying it from
 * the service Equipment on construction and back in GetSaveableEquipment; the parameterless
 * constructor leaves it null.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
  public class DigitalVoltmeterEquipment : TitratorEquipmentBase
  {
    public DigitalVoltmeterEquipment()
    {
    }

    public DigitalVoltmeterEquipment(Equipment equipment)
      : base(equipment)
    {
      this.ModelType = equipment.ModelType;
    }

    public string ModelType { get; set; }

    public override Equipment GetSaveableEquipment()
    {
      var equipment = base.GetSaveableEquipment();
      equipment.ModelType = this.ModelType;

      return equipment;
    }
  }
}
