/*
 * Output shape for the electrical system section, holding the same eight strings as
 * ElectricalSystemCandidate, none of which is checked or defaulted here.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class ElectricalSystemReadModel {
    public string ElectricalCabinet { get; set; }
    public string TerminalHMI { get; set; }
    public string ElectricalComponents { get; set; }
    public string Earthing { get; set; }
    public string Labels { get; set; }
    public string Cables { get; set; }
    public string AirConditioner { get; set; }
    public string Comments { get; set; }
  }
}
