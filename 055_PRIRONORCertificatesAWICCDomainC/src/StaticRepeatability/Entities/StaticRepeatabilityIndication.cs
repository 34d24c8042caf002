/*
 * Turns a static repeatability candidate into an indication and grades it against the test load
 * and MPE. Create builds a base indication as a static test and wraps it in this type only when
 * that succeeds. ConfirmValue first runs the base confirmation, and only on success recomputes the
 * error and result through CalculateFields. Result stays Passed until CalculateFields runs.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using System;
using CSharpFunctionalExtensions;
using DDD.Core.Domain.Validation;
using Candidates;
using Common.Entities;
using Common.Services;
using Common.ValueObjects;
using MediatR;

public sealed class StaticRepeatabilityIndication : AwiccTestIndication
{
    public TestResult Result { get; private set; } = TestResult.Passed;

    private StaticRepeatabilityIndication () { }

    public StaticRepeatabilityIndication (AwiccTestIndication indication) : base (indication) { }

    public decimal ErrorFromLoad { get; private set; }

    public static Result<StaticRepeatabilityIndication, IValidationState> Create (StaticRepeatabilityTestIndicationCandidate candidate,
                                                                                  int                                      conveyorNumber,
                                                                                  IAWIIndicationService                    indicationService)
    {
        return Create (candidate, conveyorNumber, indicationService, AwiccTestType.Static, false).Map (indication =>
                                                                            new StaticRepeatabilityIndication (indication));
    }

    public void CalculateFields (decimal testLoad, decimal? mpe)
    {
        // The error is signed: a reading of 10.02 on a 10 load gives 0.02, and 9.98 gives -0.02.
        ErrorFromLoad = (decimal) Value - testLoad;
        Result        = CalculateResult (mpe);
    }

    private TestResult CalculateResult (decimal? mpe)
    {
        // With no MPE there is no limit to check, so the reading passes.
        if (mpe is null)
            return TestResult.Passed;

        // An absolute error exactly at the MPE is marked Warning rather than Passed or Failed; for
        // example, an error of -0.02 with an MPE of 0.02 gives Warning.
        if (mpe.Value == Math.Abs (ErrorFromLoad))
            return TestResult.Warning;

        // Strictly above the MPE fails: an error of 0.03 against 0.02 gives Failed, and 0.01 gives
        // Passed.
        return Math.Abs (ErrorFromLoad) > mpe.Value ? TestResult.Failed : TestResult.Passed;
    }

    public Result<Unit, IValidationState> ConfirmValue (decimal                value,
                                                        int                    conveyorNumber,
                                                        IAWIIndicationService  indicationService,
                                                        decimal                testLoad,
                                                        decimal?               mpe)
    {
        // Tap runs the recalculation only when the base confirmation succeeds, so a failed
        // confirmation leaves ErrorFromLoad and Result as they were.
        return base.ConfirmValue (value, conveyorNumber, indicationService, false).Tap (() => CalculateFields (testLoad, mpe));
    }
}
