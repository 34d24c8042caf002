/*
 * Output shape for the pneumatics section, mirroring PneumaticsCandidate; every property is a
 * plain string that stays null until assigned.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class PneumaticsReadModel {
    public string AirSupplySystem { get; set; }
    public string MaintenanceUnit { get; set; }
    public string HosesConnectors { get; set; }
    public string PressureMonitoring { get; set; }
    public string Comments { get; set; }
  }
}
