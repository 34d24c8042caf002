/*
 * Output aggregate holding one read model per inspection section, mirroring
 * PreventativeMaintenanceCandidate property for property. Each section reference is independent
 * and starts null, so a reader must null-check a section before touching its fields. Nothing here
 * builds the sections or ensures they are present.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class PreventativeMaintenanceReadModel {
    public CoversGuardsReadModel CoversGuards { get; set; }
    public ElectricalSystemReadModel ElectricalSystem { get; set; }
    public EquipmentSafetyReadModel EquipmentSafety { get; set; }
    public PneumaticsReadModel Pneumatics { get; set; }
    public ProductHandlingReadModel ProductHandling { get; set; }
    public RecommendationsReadModel Recommendations { get; set; }
    public SafetyReadModel Safety { get; set; }
    public SensorsAlarmsReadModel SensorsAlarms { get; set; }
    public ServiceRecommendationReadModel ServiceRecommendation { get; set; }
    public SoftwareReadModel Software { get; set; }
    public SortingDeviceReadModel SortingDevice { get; set; }
    public SupportFrameReadModel SupportFrame { get; set; }
    public WeighingComponentsReadModel WeighingComponents { get; set; }
  }
}
