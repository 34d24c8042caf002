/*
 * Output shape for the product handling section, with the same thirteen strings as
 * ProductHandlingCandidate. Here the infeed and outfeed transitions sit right after Motor, which
 * only matters to code that depends on declaration order.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels {
  public class ProductHandlingReadModel {
    public string ToothBelt { get; set; }
    public string Motor { get; set; }
    public string InfeedTransition { get; set; }
    public string OutfeedTransition { get; set; }
    public string Sprockets { get; set; }
    public string Bearings { get; set; }
    public string Rollers { get; set; }
    public string ConveyorBelts { get; set; }
    public string GlidingPlate { get; set; }
    public string TransferPlates { get; set; }
    public string GuideRails { get; set; }
    public string Encoder { get; set; }
    public string Comments { get; set; }
  }
}
