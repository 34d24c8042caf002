/*
 * Entries for the sensors, reflectors and signaling device, with comments, all stored as free
 * text.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class SensorsAlarmsDataModel
    {
        public string Sensors { get; set; }

        public string Reflectors { get; set; }

        public string SignalingDevice { get; set; }

        public string Comments { get; set; }
    }
}
