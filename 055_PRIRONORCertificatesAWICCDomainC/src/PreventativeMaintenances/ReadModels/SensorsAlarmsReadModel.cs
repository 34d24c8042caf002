/*
 * Output shape for sensors and alarms, carrying the same four strings as SensorsAlarmsCandidate.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class SensorsAlarmsReadModel {
    public string Sensors { get; set; }
    public string Reflectors { get; set; }
    public string SignalingDevice { get; set; }
    public string Comments { get; set; }
  }
}
