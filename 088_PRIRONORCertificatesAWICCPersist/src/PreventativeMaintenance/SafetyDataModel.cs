/*
 * Safety entries for the emergency stop, controls and interlocks, with comments, all stored as
 * text.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class SafetyDataModel
    {
        public string EmergencyStop { get; set; }

        public string Controls { get; set; }

        public string Interlocks { get; set; }

        public string Comments { get; set; }
    }
}
