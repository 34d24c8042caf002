using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;

public class StaticEccentricityIndicationEssence : AwiccAuditedIndication
{
    // This object not abstract, you must create via Static Factory Method.
    private StaticEccentricityIndicationEssence() : base() { }
    
    protected StaticEccentricityIndicationEssence(AwiccIndication indication) : base(indication) { }

    /// <summary>
    /// The indication id is built from the position and a new Guid, so two calls with the same
    /// position give different ids; a failed id creation passes its validation state on.
    /// </summary>
    public static Result<StaticEccentricityIndicationEssence, IValidationState> Create(decimal value, int position) =>
        IndicationId.Create(position, Guid.NewGuid())
            .Map((IndicationId id) => AwiccIndication.Create(id, value, position))
            .Map((AwiccIndication indication) => new StaticEccentricityIndicationEssence(indication));

    /// <summary>
    /// Gives a pure validation state, so setting a value here never fails on the ranges given.
    /// </summary>
    protected override Result<Unit, IValidationState> UnauditedSetValue(RangedNumeric value, RangeList ranges, bool confirmValue)
        => ValidationStateBuilder.Pure().Tap(() => ApplyValue(value, confirmValue));

    // Domain related properties.

    public decimal DeviationFromCenter { get; protected set; }
    public decimal ErrorFromLoad { get; protected set; }

    public override AwiccTestType TestType => AwiccTestType.Static;

    /// <summary>
    /// The Indication <see cref="TestResult"/>.
    /// </summary>
    public TestResult Result { get; protected set; } = TestResult.Passed;

    /// <summary>
    /// Calculates the deviation from center, the error from load and the result.
    /// </summary>
    /// <param name="testLoad">The test load.</param>
    /// <param name="centerValue">The center value.</param>
    /// <param name="mpe">The MPE defined for current test.</param>
    public void CalculateFields(decimal testLoad, decimal centerValue, decimal? mpe)
    {
        // Value is cast to decimal, so it must be set before this runs; e.g. Value 10.2 and centre
        // 10.0 give 0.2.
        DeviationFromCenter = (decimal)Value - centerValue;
        // Example: Value 10.2 with test load 10.0 gives an error of 0.2.
        ErrorFromLoad = (decimal)Value - testLoad;
        // Runs after ErrorFromLoad is set because the result is computed from it.
        Result = CalculateResult(mpe);
    }

    /// <summary>
    /// Without an MPE the indication passes; an absolute error equal to the MPE gives a warning,
    /// above it a failure. With MPE 0.2: error -0.2 warns, 0.3 fails, 0.1 passes.
    /// </summary>
    private TestResult CalculateResult(decimal? mpe)
    {
        if (!mpe.HasValue)
            return TestResult.Passed;
        if (mpe.Value == Math.Abs(ErrorFromLoad))
            return TestResult.Warning;
        return (Math.Abs(ErrorFromLoad) > mpe.Value) ? TestResult.Failed : TestResult.Passed;
    }
}
