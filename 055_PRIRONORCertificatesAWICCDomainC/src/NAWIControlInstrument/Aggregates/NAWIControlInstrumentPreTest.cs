/*
 * Manages one pre-test as an aggregate made of a setup, an execution that holds an ordered list of
 * indications, and results computed from those indications. Each operation returns a `Result` with
 * a validation state, so callers get errors back instead of exceptions; the only exceptions are
 * thrown for null candidates. Most indication operations first find the indication by id, change
 * it, and then recalculate `Results` from `Execution.Indications` and the test load's increment
 * delta step. The operations that touch indications read `Setup.TestLoad.Value`, so the setup must
 * already have a test load. Domain events are queued on the aggregate as it changes.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;

using System;
using System.Linq;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using ValidationError = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationError;

public class NAWIControlInstrumentPreTest
    : DomainAggregateRoot<Guid>
{
    /// <summary>
    /// The parameterless constructor leaves this property and the next two at null; only the
    /// three-argument constructor fills them in.
    /// </summary>
    public NAWIControlInstrumentPreTestSetup Setup { get; private set; } = default!;
    
    public NAWIControlInstrumentPreTestExecution Execution { get; private set; } = default!;
    
    public NAWIControlInstrumentPreTestResults Results { get; private set; } = default!;
    
    /// <summary>
    /// Set to true by `Complete`; `Restart` sets it back to false once new indications have been
    /// created.
    /// </summary>
    public bool Completed { get; private set; } = false;
    
    /// <summary>
    /// Only `SetCalibrated` changes this, and nothing in this class sets it back to false.
    /// </summary>
    public bool IsCalibrated { get; private set; } = false;

    private NAWIControlInstrumentPreTest()
    {}
    
    private NAWIControlInstrumentPreTest(
        NAWIControlInstrumentPreTestSetup setup,
        NAWIControlInstrumentPreTestExecution execution, 
        NAWIControlInstrumentPreTestResults results)
    {
        Setup = setup;
        Execution = execution;
        Results = results;
    }
    
    /// <summary>
    /// A null candidate throws here instead of returning a failure. `ValidateSelf` always passes.
    /// `Snd` keeps only the setup and drops the candidate. Each `Flatten` then adds the next part
    /// to the tuple, giving (setup, execution, results). The execution is seeded from the setup's
    /// rounded test load. The results come from the new indications and that same test load. The
    /// two events are added to the built aggregate in that order, and the article event carries the
    /// candidate's nominal gross weight.
    /// </summary>
    public static Result<NAWIControlInstrumentPreTest, IValidationState> Create(
        NAWIControlInstrumentPreTestCandidate preTestCandidate,
        INAWIIndicationService nAWIIndicationService,
        ITestLoadSeriesService testLoadSeriesService,
        ISpecificationFactory specifications) =>
        
            ValidationStateBuilder.Pure(preTestCandidate ?? throw new ArgumentNullException(nameof(preTestCandidate)))
                .Check(cand => ValidateSelf())
                .Combine(NAWIControlInstrumentPreTestSetup.Create(preTestCandidate.Setup, nAWIIndicationService, specifications, testLoadSeriesService),
                    ValidationStateBuilder.Snd)
                .Combine(
                    setup => NAWIControlInstrumentPreTestExecution.Create(setup.TestLoad.Value.RoundedValue, nAWIIndicationService),
                    ValidationStateBuilder.Flatten)
                .Combine(result => NAWIControlInstrumentPreTestResults.Create(result.Item2.Indications, result.Item1.TestLoad, nAWIIndicationService),
                    ValidationStateBuilder.Flatten)
                .Map(combined => new NAWIControlInstrumentPreTest(combined.Item1, combined.Item2, combined.Item3))
                .Tap(preTest => preTest.AddDomainEvent(new ArticleSelectedInPreTestEvent(preTest.Setup.ArticleId, preTestCandidate.Setup.NominalGrossWeight)))
                .Tap(preTest => preTest.AddDomainEvent(new PreTestCreatedEvent()));
    
    
    /// <summary>
    /// Checks a candidate without building anything. The resolution is computed once from the
    /// candidate's rounded test load and used by both the setup check and the results check.
    /// `Ignore` throws away the values of both checks, leaving only their validation outcome.
    /// </summary>
    public static Result<Unit, IValidationState> Validate(
        NAWIControlInstrumentPreTestCandidate preTestCandidate,
        INAWIIndicationService nAWIIndicationService,
        ISpecificationFactory specificationFactory) =>
        ValidationStateBuilder.Pure(preTestCandidate ?? throw new ArgumentNullException(nameof(preTestCandidate)))
            .Map(_ => nAWIIndicationService.GetResolution(preTestCandidate.Setup.TestLoad.TestLoad.RoundedValue))
            .Check(resolution => ValidationStateBuilder.Combine(
                NAWIControlInstrumentPreTestSetup.Validate(preTestCandidate.Setup, resolution, nAWIIndicationService, specificationFactory),
                ValidateResults(preTestCandidate.Results.StandardDeviation, resolution),
                ValidationStateBuilder.Ignore))
            .AsUnit();
    
    /// <summary>
    /// The standard deviation must not exceed the resolution. For example, with a resolution of
    /// 0.5, a deviation of 0.5 passes and 0.6 fails with
    /// `StandardDeviationLessOrEqualResolutionValue`.
    /// </summary>
    private static Result<Unit, IValidationState> ValidateResults(decimal standardDeviation, decimal resolution) =>
        ValidationStateBuilder.Pure()
            .AppendErrors(standardDeviation.RequireArgument("StandardDeviation")
                .Must(std => std <= resolution, NAWIControlInstrumentValidationErrors.StandardDeviationLessOrEqualResolutionValue)
                .Errors);
                

    /// <summary>
    /// Performs no checks and always succeeds; `Create` still runs it as its first step.
    /// </summary>
    public static Result<Unit, IValidationState> ValidateSelf() =>
        ValidationStateBuilder
            .Pure();
    
    /// <summary>
    /// The setup takes the new test load first. The execution's indications are then updated from
    /// that stored value, so they follow whatever the setup accepted. The event is added only after
    /// both steps succeed.
    /// </summary>
    public Result<Unit, IValidationState> SetTestLoad(
        NAWITestLoadCandidate testLoadCandidate,
        INAWIIndicationService nAWIIndicationService,
        ISpecificationFactory specificationFactory) =>
        ValidationStateBuilder
            .Pure(testLoadCandidate ?? throw new ArgumentNullException(nameof(testLoadCandidate)))
            .Check(cand => Setup.SetTestLoad(cand,nAWIIndicationService, specificationFactory)
                .Check(
                    _ => Execution.SetIndicationsValue(Setup.TestLoad.Value, nAWIIndicationService)))
            .Tap(()=> AddDomainEvent(
                new TestLoadSetOnNAWIPreTestEvent(
                    Setup.TestLoad
                )))
            .AsUnit();

    /// <summary>
    /// The increment delta step falls back to 0 when it is null, both here and in every other
    /// recalculation.
    /// </summary>
    public Result<Unit, IValidationState> SetNextIndicationRange(
        Guid indicationId,
        INAWIIndicationService indicationService) =>
        IndicationExists(indicationId)
            .Check(c => c.SetNextRange(indicationService))
            .Tap(_ =>
                Results.RecalculateResults(Execution.Indications, Setup.TestLoad.Value.IncrementDeltaStep ?? 0))
            .AsUnit();
    
    public Result<Unit, IValidationState> SetPreviousIndicationRange(
        Guid indicationId,
        INAWIIndicationService indicationService) =>
        IndicationExists(indicationId)
            .Check(c => c.SetPreviousRange(indicationService))
            .Tap(_ =>
                Results.RecalculateResults(Execution.Indications, Setup.TestLoad.Value.IncrementDeltaStep ?? 0))
            .AsUnit();
    
    /// <summary>
    /// Compares against the inner `Id.Id` and returns the first match. An unknown id fails a
    /// `NotNull` check reported under the name "DynamicReproducibilityTestIndication".
    /// </summary>
    public Result<NAWIIndication, IValidationState> IndicationExists(Guid indicationId) =>
        ValidationStateBuilder
            .Pure()
            .Map(_ => Execution.Indications.FirstOrDefault(a => a.Id.Id == indicationId))
            .AppendErrors(c => c
                .RequireArgument("DynamicReproducibilityTestIndication", true)
                .NotNull()
                .Errors);


    /// <summary>
    /// `TakeWhile` walks the list in its stored order and stops at the first indication whose
    /// position is not below the target's. For example, with positions 1, 2, 3 and target 3, it
    /// confirms 1 and 2 but not 3.
    /// </summary>
    public Result<Unit, IValidationState> ConfirmPreviousIndications(
        Guid indicationId) =>
        IndicationExists(indicationId)
            .Tap(c =>
                Execution.Indications.TakeWhile(indication => indication.Position < c.Position)
                    .ForEach(ind =>
                    {
                    
                        // Read inside the loop, so each indication gets its own timestamp.
                        var confirmationTime = DateTimeOffset.Now;
                    
                        ind.ConfirmPreviousValue(confirmationTime);
                    }))
            .Tap(_ =>
                Results.RecalculateResults(Execution.Indications, Setup.TestLoad.Value.IncrementDeltaStep ?? 0))
            .AsUnit();
    
    /// <summary>
    /// A reason is needed only when the indication is already confirmed and the new value differs
    /// from its initial value. Rewriting the same number with a different precision, as measured by
    /// `GetLastSignificantFractionalDigitPosition`, also counts as a change. The change event
    /// records the old initial value and is added before the indication's own `ConfirmValue` runs.
    /// </summary>
    public Result<Unit, IValidationState> ConfirmValue(
        Guid indicationId,
        decimal value,
        INAWIIndicationService indicationService,
        string reason) =>
        IndicationExists(indicationId)
            .CheckIf(d =>
                    d.Confirmed && (value != d.InitialValue.RoundedValue || d.InitialValue.Precision != value.GetLastSignificantFractionalDigitPosition()),
                d => ValidationStateBuilder
                    .Pure()
                    .AppendErrors(reason
                        .RequireArgument(nameof(reason))
                        .NotNullOrEmpty(GeneralErrors.IndicationChangeReason)
                        .Errors)
                    .Check(_ => AuditReason.Validate(reason))
                    .Tap(c =>
                        AddDomainEvent(new ConfirmedNAWIIndicationChangedEvent(
                                new IndicationEventData(d.InitialValue, d.InitialValue.RangeId?.Value ?? 0, d.Timestamp, d.Position, reason), Setup.ArticleId)
                        )))
            .Bind(c =>
                c.ConfirmValue(indicationService, Setup.TestLoad.Value.RoundedValue, true)
                    .CheckIf(
                        _ => c == Execution.Indications.First() && !Execution.Indications.Skip(1).Any(d => d.Confirmed),
                        f => ValidationStateBuilder
                            .Pure(Execution.Indications.First())
                            .Tap(x => Execution.Indications
                                .ForEach(i => i.SetValue(x.Value.RoundedValue, x.Value.RangeId?.Value, indicationService))
                            ))
                    .Tap(_ =>
                        Results.RecalculateResults(Execution.Indications, Setup.TestLoad.Value.IncrementDeltaStep ?? 0)));
    
    /// <summary>
    /// The results are recalculated only when the indication's own revert succeeds.
    /// </summary>
    public Result<object, IValidationState> RevertValue(
        Guid indicationId,
        INAWIIndicationService nAWIIndicationService) =>
        (object)IndicationExists(indicationId)
            .Check(c => c.RevertValue(nAWIIndicationService)
                .Tap(_ => Results.RecalculateResults(Execution.Indications, Setup.TestLoad.Value.IncrementDeltaStep ?? 0)))
            .AsUnit();

    /// <summary>
    /// The reason must be non-empty. The event lists only the confirmed indications, with their
    /// current values and the given reason. The execution is then rebuilt from scratch, and
    /// `Completed` is cleared only if that rebuild succeeds.
    /// </summary>
    public Result<Unit, IValidationState> Restart(string reason, INAWIIndicationService nAWIIndicationService) =>
        ValidationStateBuilder.Pure()
            .AppendErrors(reason
                .RequireArgument(nameof(reason))
                .NotNullOrEmpty(GeneralErrors.IndicationChangeReason)
                .Errors)
            .Tap(c => AddDomainEvent(
                    new NAWITestRestartedEvent(
                            Execution.Indications.Where(i => i.Confirmed)
                                .Select(n => new IndicationEventData(n.Value, n.Value.RangeId?.Value ?? 0, n.Timestamp, n.Position, reason)).ToReadOnlyCollection(), 
                        Setup.ArticleId)
            ))
            .Check(_ => CreateIndications(nAWIIndicationService)
                .Tap(() => Completed = false));

    
    /// <summary>
    /// Replaces `Execution` with a new one rather than resetting its indications. The results are
    /// then recalculated from the new list.
    /// </summary>
    private Result<Unit,IValidationState> CreateIndications(INAWIIndicationService nAWIIndicationService) =>
            NAWIControlInstrumentPreTestExecution.Create(Setup.TestLoad.Value.RoundedValue, nAWIIndicationService)
            .Tap(exc => Execution = exc)
            .Tap(c => Results.RecalculateResults(Execution.Indications, Setup.TestLoad.Value.IncrementDeltaStep ?? 0))
        .AsUnit();

    
    /// <summary>
    /// Always succeeds and does not check whether any indication is confirmed.
    /// </summary>
    public Result<Unit, IValidationState> Complete() =>
        ValidationStateBuilder.Pure()
            .Tap(_ => Completed = true);

    /// <summary>
    /// The assignment evaluates to true, and that value is passed to `Pure` and then dropped by
    /// `AsUnit`.
    /// </summary>
    public Result<Unit, IValidationState> SetCalibrated() =>
        ValidationStateBuilder
            .Pure(IsCalibrated = true)
                .AsUnit();

    /// <summary>
    /// Passes null as the range argument, and no recalculation of the results follows here.
    /// </summary>
    public Result<Unit, IValidationState> SetValue(
        Guid indicationId,
        decimal value,
        INAWIIndicationService indicationService
    ) =>
        IndicationExists(indicationId)
            .Check(ind => ind.SetValue(value, null, indicationService))
            .AsUnit();
    
    /// <summary>
    /// Passes straight through to the setup, which holds the article.
    /// </summary>
    public Result<Unit,IValidationState> UpdateArticle(string orginalArticleId, string newArticleId, string newArticleName) 
        => Setup.UpdateArticle(orginalArticleId, newArticleId, newArticleName);
}
