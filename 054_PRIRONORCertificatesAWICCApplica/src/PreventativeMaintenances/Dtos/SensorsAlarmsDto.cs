/*
 * Holds the sensors and alarms section as one string per checked item plus comments.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class SensorsAlarmsDto
    {
        public string Sensors { get; set; }
        public string Reflectors { get; set; }
        public string SignalingDevice { get; set; }
        public string Comments { get; set; }
    }
}
