/*
 * Base for the static tests, identifying the lane and conveyor tested.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class StaticTestSpecData
{
    public int LaneNumber { get; set; }

    public int ConveyorNumber { get; set; }
}
