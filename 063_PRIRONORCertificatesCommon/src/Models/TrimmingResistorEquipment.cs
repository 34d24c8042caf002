/*
 * Trimming resistor equipment carries one optional certified resistor value. The value is copied
 * from the Equipment record on construction and written back when saving, in addition to the
 * fields handled by TitratorEquipmentBase.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    public class TrimmingResistorEquipment : TitratorEquipmentBase
    {
        #region constructor
        public TrimmingResistorEquipment()
        {
        }

        public TrimmingResistorEquipment(Equipment equipment) 
            : base(equipment)
        {
            // The value stays nullable end to end, so a record without a certified value
            // round-trips as null rather than 0.
            TrimmingResistorCertifiedValue = equipment.TrimmingResistorCertifiedValue;
        }
        #endregion constructor

        #region public interface
        #region public properties
        public double? TrimmingResistorCertifiedValue { get; set; }
        #endregion public properties

        #region public methods
        public override Equipment GetSaveableEquipment()
        {
            // The base class fills the shared fields first, and the certified value is added
            // afterwards.
            var result = base.GetSaveableEquipment();
            result.TrimmingResistorCertifiedValue = TrimmingResistorCertifiedValue;
            return result;
        }
        #endregion public methods
        #endregion public interface
    }
}
