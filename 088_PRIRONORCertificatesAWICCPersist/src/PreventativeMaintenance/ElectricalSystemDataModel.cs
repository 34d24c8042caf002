/*
 * Holds the electrical-system section of the preventative-maintenance checklist, with one nullable
 * string for each inspected item (cabinet, terminal, components, earthing, labels, cables, air
 * conditioner).
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    [Serializable]
    public class ElectricalSystemDataModel
    {
        public string? ElectricalCabinet { get; set; }

        public string? TerminalHMI { get; set; }

        public string? ElectricalComponents { get; set; }

        public string? Earthing { get; set; }

        public string? Labels { get; set; }

        public string? Cables { get; set; }

        public string? AirConditioner { get; set; }

        /// <summary>
        /// Free text for the whole section, kept apart from the per-item values.
        /// </summary>
        public string? Comments { get; set; }
    }
}
