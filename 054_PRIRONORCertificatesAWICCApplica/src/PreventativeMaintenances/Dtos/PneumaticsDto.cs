/*
 * Holds the pneumatics section as one string per checked item plus comments, copied by name to and
 * from domain types.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class PneumaticsDto
    {
        public string AirSupplySystem { get; set; }
        public string MaintenanceUnit { get; set; }
        public string HosesConnectors { get; set; }
        public string PressureMonitoring { get; set; }
        public string Comments { get; set; }
    }
}
