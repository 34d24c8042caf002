/*
 * Static repeatability test: inherited lane and conveyor, plus a range number and test load.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class StaticRepeatabilitySpecData : StaticTestSpecData
{
    public int RangeNo { get; set; }

    public decimal TestLoad { get; set; }
}
