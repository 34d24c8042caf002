/*
 * Mutable holders for static eccentricity setup data: a conveyor number paired with a candidate,
 * and an optional MPE value flagged as custom or default.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;

public sealed class StaticEccentricitySpecificationCandidate
{
    public int ConveyorNumber { get; set; }
    public StaticEccentricityCandidate Candidate { get; set; }
}

public sealed class StaticEccentricityMpeCandidate
{
    public decimal? Value { get; set; }
    public bool IsCustom { get; set; }
    public bool IsDefault { get; set; }
}
