/*
 * Holds the pneumatics section of the maintenance checklist, with one nullable string per
 * inspected part (air supply, maintenance unit, hoses, pressure monitoring) and a free-text
 * comment.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    [Serializable]
    public class PneumaticsDataModel
    {
        public string? AirSupplySystem { get; set; }

        public string? MaintenanceUnit { get; set; }

        public string? HosesConnectors { get; set; }

        public string? PressureMonitoring { get; set; }

        public string? Comments { get; set; }
    }
}
