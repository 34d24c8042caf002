/*
 * Holds the covers-and-guards section of the preventative-maintenance checklist, with one nullable
 * text value per inspected item and a comments field; it is stored as part of the
 * preventative-maintenance record.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    [Serializable]
    public class CoversGuardsDataModel
    {
        public string? SafetyGuards { get; set; }

        public string? MoveableGuards { get; set; }

        public string? GuardingMountingHardware { get; set; }

        public string? Interlocks { get; set; }
        public string? GasStruts { get; set; }

        public string? Comments { get; set; }
    }
}
