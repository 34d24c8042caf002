namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

/// <summary>
/// The id of a dynamic test as the spec data holds it: stage name, article, lane and conveyor.
/// </summary>
public class DynamicTestIdSpecData
{
    public string Stage { get; set; }
    public string ArticleId { get; set; }
    public int LaneNumber { get; set; }
    public int ConveyorNumber { get; set; }
}
