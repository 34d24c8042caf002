/*
 * Generator interface tester equipment with no data of its own: both constructors and
 * GetSaveableEquipment defer entirely to the titrator equipment base.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
  public class GeneratorInterfaceTesterEquipment : TitratorEquipmentBase
  {
    public GeneratorInterfaceTesterEquipment()
    {
    }

    public GeneratorInterfaceTesterEquipment(Equipment equipment)
      : base(equipment)
    {
    }

    public override Equipment GetSaveableEquipment()
    {
      var equipment = base.GetSaveableEquipment();

      return equipment;
    }
  }
}
