using System;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
    /// <summary>
    /// The type of equipment whose selection changed (an equipment row tells the selection screen).
    /// </summary>
    public class EquipmentTypeEventArgs : EventArgs
    {
        public EquipmentTypeEventArgs(EquipmentType equipmentType)
        {
            EquipmentType = equipmentType;
        }

        public EquipmentType EquipmentType { get; }
    }
}
