/*
 * Groups the input data for one static repeatability test. The outer candidate places the test by
 * conveyor, lane and range number, and flags a custom tolerance. It nests the setup, the execution
 * readings and the summary result. The result candidate holds the range and standard deviation as
 * decimals, with a result text and an MPE result.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;

public class StaticRepeatabilityCandidate
{
    public int                                  ConveyorNumber        { get; set; }
    public int                                  LaneNumber            { get; set; }
    public int                                  RangeNo               { get; set; }
    public bool                                 IsCustomTolerance     { get; set; }
    public StaticRepeatabilityTestSetupCandidate     Setup            { get; set; }
    public StaticRepeatabilityTestExecutionCandidate Execution        { get; set; }
    public StaticRepeatabilityTestResultCandidate    Result           { get; set; }
}

/// <summary>
/// Kept separate from the per-indication candidate, so summary figures sit apart from individual
/// readings.
/// </summary>
public class StaticRepeatabilityTestResultCandidate
{
    public decimal Range             { get; set; }
    public decimal StandardDeviation { get; set; }
    public string  Result            { get; set; }
    public decimal MpeResult         { get; set; }
}
