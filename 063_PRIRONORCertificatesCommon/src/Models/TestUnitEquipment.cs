/*
 * Carries a test unit's chip id and firmware version. Both are copied from an Equipment record on
 * construction and written back into the record built by the base class when saving.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    public class TestUnitEquipment : TitratorEquipmentBase
    {
        #region constructor
        public TestUnitEquipment()
        {
        }

        /// <summary>
        /// The base constructor has already taken the certification case and supplier from the same
        /// record.
        /// </summary>
        public TestUnitEquipment(Equipment equipment) 
            : base(equipment)
        {
            ChipId = equipment.ChipId;
            FirmwareVersion = equipment.FirmwareVersion;
        }
        #endregion constructor

        #region public interface
        #region public properties
        public string ChipId { get; set; }

        public string FirmwareVersion { get; set; }
        #endregion public properties

        #region public methods
        public override Equipment GetSaveableEquipment()
        {
            // The two strings are added to the record after the base class has filled its fields.
            var result = base.GetSaveableEquipment();

            result.ChipId = ChipId;
            result.FirmwareVersion = FirmwareVersion;

            return result;
        }
        #endregion public methods
        #endregion public interface
    }
}
