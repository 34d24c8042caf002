/*
 * Mutable input shapes for a dynamic repeatability test. One record groups a setup, an execution
 * and a results block under a test id. The execution holds the per-weighing indications and the
 * optional measured belt speeds. Nullable members mark limits or measurements that may be absent,
 * and verdicts are carried as plain strings rather than typed results.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;

using System.Collections.Generic;
using Common.Candidates;
using Common.ValueObjects;

/// <summary>
/// Adds an error and two verdict strings to the base indication candidate.
/// DynamicRepeatabilityTestIndication.Create takes this type together with a conveyor number.
/// </summary>
public class DynamicRepeatabilityTestIndicationCandidate : TestIndicationCandidate
{
    public string Result { get; set; }
    public string MIDResult { get; set; }
    public decimal Error { get; set; }
}

/// <summary>
/// Record value equality compares these four members, and the nested class members are compared by
/// reference, so two tests with equal but separate setups are not equal.
/// </summary>
public record DynamicRepeatabilityTestCandidate
{
    public DynamicRepeatabilityTestSetupCandidate Setup { get; set; }
    public DynamicRepeatabilityTestExecutionCandidate Execution { get; set; }
    public DynamicRepeatabilityTestResultsCandidate Result { get; set; }
    public CertificateTestId TestId { get; set; }
}

public class DynamicRepeatabilityTestSetupCandidate
{
    /// <summary>
    /// Left null when no limit applies; the entity turns a missing MPE or MID MPE into an NA
    /// verdict instead of comparing against it.
    /// </summary>
    public decimal? MPESystematicError { get; set; }
    public decimal? MPEStandardDeviation { get; set; }
    public decimal? MIDMPE { get; set; }
    public decimal NominalNetWeight { get; set; }
    public decimal NominalGrossWeight { get; set; }
    /// <summary>
    /// The entity's error is the indicated value minus the reference weight it is given, so a
    /// reading of 1002 against 1000 gives an error of 2.
    /// </summary>
    public decimal ReferenceNetWeight { get; set; }
    public decimal ReferenceGrossWeight { get; set; }
    public int? NumberOfRepeatingWeighings { get; set; }
    public string AutomaticWeighingClass { get; set; }
    public string AwiccStandardTolerance { get; set; }
    public string AutomaticWeighingType { get; set; }
    public int ConveyorNumber { get; set; }
    public decimal? ConfiguredBeltSpeed { get; set; }
}

public class DynamicRepeatabilityTestExecutionCandidate
{
    /// <summary>
    /// One entry per weighing in the run.
    /// </summary>
    public IReadOnlyCollection<DynamicRepeatabilityTestIndicationCandidate> Indications { get; set; }
    /// <summary>
    /// Null when that speed was not measured.
    /// </summary>
    public decimal? MeasuredBeltSpeed { get; set; }
    public decimal? InfeedMeasuredBeltSpeed { get; set; }
    public decimal? OutfeedMeasuredBeltSpeed { get; set; }
}
    
public class DynamicRepeatabilityTestResultsCandidate
{
    public decimal Mean { get; set; }
    public decimal StandardDeviation { get; set; }
    public decimal SystematicError { get; set; }
    public decimal BeltSpeedDeviation { get; set; }
    public decimal InfeedBeltSpeedDeviation { get; set; }
    public decimal OutfeedBeltSpeedDeviation { get; set; }
    public string BeltSpeedDeviationResult { get; set; }
    public string InfeedBeltSpeedDeviationResult { get; set; }
    public string OutfeedBeltSpeedDeviationResult { get; set; }
    public string Result { get; set; }
    public string MIDResult { get; set; }
    public string StandardDeviationResult { get; set; }
    public string SystematicErrorResult { get; set; }
    public decimal MinError { get; set; }
    public decimal MaxError { get; set; }
    public string MinMaxResult { get; set; }
    /// <summary>
    /// Nullable, unlike the other results, so a missing correction factor stays distinguishable
    /// from zero.
    /// </summary>
    public decimal? RecommendedCorrectionFactor { get; set; }
}
