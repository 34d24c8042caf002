/*
 * Builds on the common AWICC indication by adding an error against a reference weight and two
 * three-way verdicts, one against MPE and one against MID MPE. Create runs the base creation as a
 * Dynamic test and wraps the result, passing failures through unchanged. ConfirmValue confirms the
 * reading through the base class and recalculates the error and verdicts only after that succeeds.
 * This matters because CalculateResults reads Value.OriginalValue, so it must run after the value
 * is set.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Entities;

public class DynamicRepeatabilityTestIndication : AwiccTestIndication
{
    public decimal Error { get; private set; }
    public TestResult Result { get; private set; }
    public TestResult MIDResult { get; private set; }

    /// <summary>
    /// Copies an already created base indication into the derived type.
    /// </summary>
    protected DynamicRepeatabilityTestIndication(AwiccTestIndication indication) : base(indication) { }

    /// <summary>
    /// Hides the base Create. Map builds the wrapper only on success, so validation errors come
    /// back as they are.
    /// </summary>
    public new static Result<DynamicRepeatabilityTestIndication, IValidationState> Create(
        DynamicRepeatabilityTestIndicationCandidate candidate,
        int conveyorNumber,
        IAWIIndicationService indicationService) =>
        AwiccTestIndication.Create(
                candidate: candidate, conveyorNumber: conveyorNumber, indicationService: indicationService,
                awiccTestType: AwiccTestType.Dynamic)
            .Map(indication => new DynamicRepeatabilityTestIndication(indication));
    
    /// <summary>
    /// Example with a reading of 1002 and a reference of 1000, which gives an error of 2. An MPE of
    /// 2 gives Warning, 3 gives Passed and 1 gives Failed. An error of -2 is judged the same way,
    /// because Math.Abs is used.
    /// </summary>
    internal void CalculateResults(decimal? mpe, decimal? midMpe,
        decimal referenceWeight, bool isOimlCheckweigher)
    {
        Error = Value.OriginalValue - referenceWeight;

        // An OIML checkweigher forces NA here, but the MID verdict below is still evaluated.
        if (!mpe.HasValue || isOimlCheckweigher)
        {
            Result = TestResult.NA;
        }
        else
        {
            Result = Math.Abs(Error) == mpe.Value
                ? TestResult.Warning
                : Math.Abs(Error) < mpe.Value
                    ? TestResult.Passed
                    : TestResult.Failed;
        }

        if (!midMpe.HasValue)
        {
            MIDResult = TestResult.NA;
        }
        else
        {
            MIDResult = Math.Abs(Error) == midMpe.Value
                ? TestResult.Warning
                : Math.Abs(Error) < midMpe.Value
                    ? TestResult.Passed
                    : TestResult.Failed;
        }
    }
    
    /// <summary>
    /// Combines the base value checks with the resolution check, which depends on whether the
    /// source is USB.
    /// </summary>
    public static new Result<Unit, IValidationState> Validate(
        TestIndicationCandidate candidate,
        int conveyorNumber,
        IAWIIndicationService indicationService,
        bool isUSBSource,
        bool acceptNegativeValue = false)
    {
        return ValidationStateBuilder.Combine(
            AwiccTestIndication.Validate(candidate, conveyorNumber, indicationService, acceptNegativeValue),
            AwiccTestIndication.ValidateResolution(isUSBSource, candidate, conveyorNumber, indicationService),
            ValidationStateBuilder.Ignore);
    }
    
    public new Result<Unit, IValidationState> ConfirmValue(
        decimal value,
        int conveyorNumber, IAWIIndicationService indicationService, decimal? mpe, decimal? midMpe, decimal referenceValue,
        bool isOimlCheckweigher)

    {
        // Tap runs CalculateResults only when the base confirmation succeeds; a failed
        // confirmation leaves the earlier error and verdicts in place.
        return base.ConfirmValue(value, conveyorNumber, indicationService, false).Tap(
            () => CalculateResults(mpe, midMpe, referenceValue, isOimlCheckweigher));
    }
}
