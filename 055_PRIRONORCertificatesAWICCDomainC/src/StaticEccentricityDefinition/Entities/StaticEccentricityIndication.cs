/*
 * A static eccentricity reading builds on the shared AWICC indication. Create and ConfirmValue run
 * the base logic first, and the static-specific fields are computed only after that succeeds. The
 * static-specific fields are the deviation from the center reading, the error against the test
 * load, and a pass, warning or fail result.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;

public class StaticEccentricityIndication : AwiccTestIndication
{
    public decimal DeviationFromCenter { get; protected set; }
    public decimal ErrorFromLoad { get; protected set; }
    public TestResult Result { get; protected set; } = TestResult.Passed;

    private StaticEccentricityIndication() { }

    protected StaticEccentricityIndication(AwiccTestIndication indication) : base(indication) { }

    public static Result<StaticEccentricityIndication, IValidationState> Create(StaticEccentricityIndicationCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService)
    {
        return AwiccTestIndication.Create(candidate, conveyorNumber, indicationService, AwiccTestType.Static)
            .Map(indication => new StaticEccentricityIndication(indication));
    }

    /// <summary>
    /// Expects Value to be set. For example, Value 10.02, testLoad 10, centerValue 10.01 and mpe
    /// 0.02 give DeviationFromCenter 0.01 and ErrorFromLoad 0.02, which is a Warning.
    /// </summary>
    public void CalculateFields(decimal testLoad, decimal centerValue, decimal? mpe)
    {
        DeviationFromCenter = (decimal)Value! - centerValue;
        ErrorFromLoad = (decimal)Value - testLoad;
        Result = CalculateResult(mpe);
    }

    /// <summary>
    /// An absolute error exactly equal to the MPE is a Warning, and one above it is Failed. A null
    /// MPE, or an error below it, yields Passed.
    /// </summary>
    private TestResult CalculateResult(decimal? mpe)
    {
        return mpe switch
        {
            { } vMpe when vMpe == Math.Abs(ErrorFromLoad) => TestResult.Warning,
            { } vMpe when Math.Abs(ErrorFromLoad) > vMpe => TestResult.Failed,
            _ => TestResult.Passed
        };
    }

    /// <summary>
    /// Tap recalculates the fields only when the base confirmation succeeds; a failed validation
    /// leaves the previous values and result untouched.
    /// </summary>
    public Result<Unit, IValidationState> ConfirmValue(decimal value, int conveyorNumber, IAWIIndicationService indicationService,
        decimal testLoad, decimal centerValue, decimal? mpe) =>
        base.ConfirmValue(value, conveyorNumber, indicationService)
            .Tap(() => CalculateFields(testLoad, centerValue, mpe));
}
