/*
 * General equipment type with no state of its own; it wraps a service Equipment record through
 * EquipmentBase.
 */
using PRIRONOR.Certificates.Common.ArmService;
using System;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class OtherEquipment:
        EquipmentBase
    {
        #region [ Constructors ] ============================================================================

        public OtherEquipment()
        {
        }

        public OtherEquipment(Equipment equipment)
            : base(equipment)
        {
        }

        #endregion [ Constructors ] =========================================================================

        #region [ Properties ] ==============================================================================

        /// <summary>
        /// Gets the Equipment object to be saved
        /// </summary>
        public new Equipment GetSaveableEquipment()
        {
            // Declared with new, so a call through an EquipmentBase reference runs the base method
            // instead; either way the result is the base's Equipment, unchanged.
            var equipment = base.GetSaveableEquipment();
            return equipment;
        }
        #endregion [ Properties ] ===========================================================================
    }
}
