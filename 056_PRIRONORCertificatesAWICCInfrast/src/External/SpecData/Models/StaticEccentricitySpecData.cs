/*
 * Static eccentricity test: lane and conveyor from the base, plus one test load.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public sealed class StaticEccentricitySpecData : StaticTestSpecData
{
    public decimal TestLoad { get; set; }
}
