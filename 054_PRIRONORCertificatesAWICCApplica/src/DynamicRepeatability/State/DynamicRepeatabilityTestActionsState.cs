/*
 * Works out which test-level actions are allowed: abandon, restart, load results, load from USB
 * and send to AWI. It decides from the DTO's completion, its confirmed indications, its entry mode
 * and its AWI-sent flag. On first evaluation it asks, through the request courier, whether a
 * reproducibility test exists for the test id and caches the answer, which the parent passes to
 * the next instance. When validation fails, an error on the number of repeating weighings switches
 * sending off.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicReproducibilityExists;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State;

public class DynamicRepeatabilityTestActionsState : ValidatableAbstractState<DynamicRepeatabilityDto>, IEquatable<DynamicRepeatabilityTestActionsState>
{
    private readonly IDynamicRepeatabilityAuditService _auditService;
    private readonly IRequestCourier _requestCourier;

    /// <summary>
    /// Starts true and is overwritten on every valid evaluation; the other flags start false.
    /// </summary>
    public bool Abandonable { get; set; } = true;
    public bool Restartable { get; set; }
    public bool LoadTestResultsEnabled { get; private set; }
    public bool LoadFromUSBIsEnabled { get; private set; }
    public bool SendTestToAWIEnabled { get; private set; }
    /// <summary>
    /// Null means not yet known; only a successful query result sets it, so a failed query leaves
    /// it null and the next evaluation asks again.
    /// </summary>
    public bool? ReproducibilityTestExist { get; private set; }

    public DynamicRepeatabilityTestActionsState(
        DynamicRepeatabilityDto obj,
        IDynamicRepeatabilityAuditService auditService,
        IRequestCourier requestCourier,
        bool? reproducibilityTestExist)
            : base(obj)
    {
        _auditService = auditService ?? throw new ArgumentNullException(nameof(auditService));
        ReproducibilityTestExist = reproducibilityTestExist;
        _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
    }

    public override async Task EvaluateValidState(CancellationToken cancellationToken)
    {
        if (!ReproducibilityTestExist.HasValue)
        {
            // The query is awaited, so the flags below are computed from its result.
            await _requestCourier.Send(
               new GetDynamicReproducibilityTestExistsQuery(new CertificateTestIdDto()
               {
                   ArticleId = CurrentValue.TestId.ArticleId,
                   ConveyorNumber = CurrentValue.TestId.ConveyorNumber,
                   LaneNumber = CurrentValue.TestId.LaneNumber,
                   Stage = CurrentValue.TestId.Stage.Name
               }), cancellationToken).Tap((bool rprExists) => ReproducibilityTestExist = rprExists);
        }

        // Needs a known, absent reproducibility test, no confirmed indication and no audit record.
        // The single & runs the audit lookup even when an indication is confirmed, but only after
        // the reproducibility check passes. Example: no reproducibility test, three unconfirmed
        // indications and no audit record give true; an unknown reproducibility answer gives
        // false.
        Abandonable =
            ReproducibilityTestExist.HasValue && !ReproducibilityTestExist.Value
            && (CurrentValue.Execution.Indications.All(d => !d.State.ConfirmationState.Confirmed)
            & !_auditService.AuditRecordExists(
                CurrentValue.TestId.ArticleId,
                CurrentValue.TestId.LaneNumber,
                CurrentValue.TestId.ConveyorNumber,
                CurrentValue.TestId.Stage.Name));

        // Needs at least one confirmed indication on an incomplete test; an empty indication list
        // gives false.
        Restartable = CurrentValue.Execution.Indications.Any(d => d.State.ConfirmationState.Confirmed)
            & !CurrentValue.Completed;

        // For LMDC entry, a test already sent to AWI can no longer be abandoned but can always be
        // restarted, its results can be loaded, and it cannot be sent again. Sending also needs no
        // confirmed indication.
        if (CurrentValue.Setup.IsLMDCEntry)
        {
            Abandonable = Abandonable
                          && !CurrentValue.TestSentToAWI;

            Restartable = Restartable
                          || CurrentValue.TestSentToAWI;

            LoadTestResultsEnabled = CurrentValue.TestSentToAWI;

            SendTestToAWIEnabled = !CurrentValue.TestSentToAWI
                                   && !CurrentValue.Execution.Indications.Any(d => d.State.ConfirmationState.Confirmed);
        }

        // USB loading is allowed only while no indication is confirmed, and is true for an empty
        // list. Outside these entry modes the load and send flags keep their last value, false on
        // a fresh instance.
        if (CurrentValue.Setup.IsUSBEntry)
        {
            LoadFromUSBIsEnabled = CurrentValue.Execution.Indications.All(d => !d.State.ConfirmationState.Confirmed);
        }
    }

    public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
    {
        // A null error collection is tolerated, and matching is by property name only.
        if (validationErrors is not null
            && validationErrors.Any(x => x.PropertyName == nameof(CurrentValue.Setup.NumberOfRepeatingWeighings)))
        {
            SendTestToAWIEnabled = false;
        }

        return Task.CompletedTask;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as DynamicRepeatabilityTestActionsState);
    }

    /// <summary>
    /// Only Abandonable and Restartable take part; the load, send and reproducibility values are
    /// ignored.
    /// </summary>
    public bool Equals(DynamicRepeatabilityTestActionsState other)
    {
        return other is not null &&
               Abandonable == other.Abandonable &&
               Restartable == other.Restartable;
    }

    public override int GetHashCode()
    {
        int hashCode = 174346147;
        hashCode = hashCode * -1521134295 + Abandonable.GetHashCode();
        hashCode = hashCode * -1521134295 + Restartable.GetHashCode();
        return hashCode;
    }
}
