using System.Collections.Generic;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// The equipment file that the settings screen exports and imports.
    /// </summary>
    public class ImportExport
    {
        public List<EquipmentImportExport> Equipment { get; set; } = new List<EquipmentImportExport>();
    }

    /// <summary>
    /// One exported item: the equipment as the registry holds it.
    /// </summary>
    public class EquipmentImportExport
    {
        public EquipmentImportExport()
        {
        }

        public EquipmentImportExport(Equipment equipment)
        {
            Equipment = equipment;
        }

        public Equipment Equipment { get; set; }
    }
}
