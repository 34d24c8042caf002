/*
 * Mutable input shapes for a static eccentricity test: each candidate names a conveyor, lane and
 * range, and carries its test load, an optional MPE, its indication readings, and aggregate
 * deviation, error and result text. Each indication candidate adds its own deviation, error and
 * result.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;

public class StaticEccentricityCandidate
{
    public AwiccTestLoadCandidate TestLoad { get; set; }
    public decimal? Mpe { get; set; }
    public int ConveyorNumber { get; set; }
    public int LaneNumber { get; set; }
    public int RangeNumber { get; set; }

    public IReadOnlyCollection<StaticEccentricityIndicationCandidate> Indications { get; set; }

    public decimal MaximumDeviation { get; set; }
    public decimal RangeOfErrorFromLoad { get; set; }
    public decimal? MpeMaintenance { get; set; }
    public string RangeResult { get; set; }
    public string Result { get; set; }
    public bool Completed { get; set; } = false;
}

/// <summary>
/// Extends the shared indication candidate, and StaticEccentricityIndication.Create hands it on to
/// AwiccTestIndication.Create.
/// </summary>
public sealed class StaticEccentricityIndicationCandidate : TestIndicationCandidate
{
    public decimal DeviationFromCenter { get; set; }
    public decimal ErrorFromLoad { get; set; }
    public string Result { get; set; }
}
