/*
 * Summary of one repeatability test point: its identity, load, tare and tare vessel, weight
 * limits, computed mean and standard deviation, assessment against the requirement, source and
 * result.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

public class RepeatabilityTestPointLookupDto
{
    public TestPointId PointId { get; init; }
    
    public TestLoadDto TestLoad { get; init; }
    
    /// <summary>
    /// Tare and SmallestNetWeight are declared nullable and may be absent, unlike the other numeric
    /// values here.
    /// </summary>
    public RangedNumeric? Tare { get; init; }
    
    public TareVesselDto TareVessel { get; init; }
    
    public RangedNumeric? SmallestNetWeight { get; init; }
    
    public Numeric MinimumWeight { get; init; }

    public Numeric Mean { get; init; }
    
    public Numeric StdDev { get; init; }

    public bool IsRule41dApplied { get; init; }
    
    public Numeric Assessment { get; init; }

    public Numeric Requirement { get; init; }

    public TestSource Source { get; init; }
    
    public TestResult Result { get; init; }
}
