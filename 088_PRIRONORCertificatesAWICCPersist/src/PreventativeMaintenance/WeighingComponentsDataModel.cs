/*
 * Entries for the weighing conveyor and the load cell, with comments, stored as free text.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class WeighingComponentsDataModel
    {
        public string WeighingConveyor { get; set; }

        public string Loadcell { get; set; }

        public string Comments { get; set; }
    }
}
