/*
 * Moves an ordered chain of burette measurement groups through their states, working on one active
 * group at a time. The active group is the first one that is failed or incomplete, or else the
 * last one. Each public operation finds that group again, changes states through SetNextState and
 * collects the groups it touched. It raises one BuretteMeasurementGroupsChangedEvent only after
 * every step succeeds. When a group reaches Succeeded, its successor is advanced in the same call.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.ResultExtensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

#nullable enable

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;

internal sealed class BuretteMeasurementGroupsCoordinator : BurCalCertEntity<DeviceTestId>
{
    private readonly LinkedList<BuretteMeasurementsGroup> _groups;

    private BuretteMeasurementGroupsCoordinator(IEnumerable<BuretteMeasurementsGroup> groups)
    {
        // Throws on a null or empty sequence instead of returning a failed Result, which is what
        // lets CurrentActive fall back to _groups.Last without a null check.
        groups.ThrowIfNullOrEmpty();

        _groups = new LinkedList<BuretteMeasurementsGroup>(groups);
    }

    /// <summary>
    /// Recomputed from the groups' own states on each access, so it moves on as soon as a group
    /// stops being failed or incomplete.
    /// </summary>
    private LinkedListNode<BuretteMeasurementsGroup> CurrentActive
        => _groups.FindFirstOrDefault(g => g.IsFailed || g.IsIncomplete) ?? _groups.Last!;

    public IReadOnlyCollection<BuretteMeasurementsGroup> Groups => _groups!;

    internal static Result<BuretteMeasurementGroupsCoordinator, IValidationState> Create(IEnumerable<BuretteMeasurementsGroup> groups)
        => new BuretteMeasurementGroupsCoordinator(groups);

    /// <summary>
    /// Advances the active group without new measurements, then clears the restart flag on every
    /// group that has it. A group can enter the change list both from the advance and from this
    /// reset.
    /// </summary>
    internal Result<Unit, IValidationState> MoveToNextState()
    {
        var currentCalibrationNode = CurrentActive;
        var currentCalibration = currentCalibrationNode.Value;
        var changedCalibrations = new List<BuretteMeasurementsGroup>();

        return ValidateCanMoveToNext(currentCalibration)
            .Check(_ => MoveToNextState(currentCalibrationNode, changedCalibrations))
            .Check(_ => ResetMeasurements())
            .Tap(_ => OnChange(changedCalibrations));

        // A group waiting for results can leave that state only through HandleSetMeasurements,
        // since SetNextState chooses Succeeded or Failed from its calculations.
        static Result<Unit, IValidationState> ValidateCanMoveToNext(BuretteMeasurementsGroup calibration)
            => ValidationStateBuilder
               .Pure()
               .AppendErrorIf(
                    calibration.State is LarsActionsState.ReadyForGetResults,
                    BuretteCalibrationErrors.MeasurementsMustBeSetBeforeMovingToNextState(calibration.Id))!;

        Result<Unit, IValidationState> ResetMeasurements()
        {
            _groups.ForEach(g =>
                            {
                                if (g.CanBeRestarted)
                                {
                                    g.ChangeCanBeRestarted(false);
                                    changedCalibrations.Add(g);
                                }
                            });

            return ValidationStateBuilder.Pure();
        }
    }

    /// <summary>
    /// Stores the measurements, advances the group (and its successor on success), then marks the
    /// group restartable. Each Check stops at the first failure, and the event fires only if all
    /// three steps succeed.
    /// </summary>
    internal Result<Unit, IValidationState> HandleSetMeasurements(SetBuretteMeasurementsCandidate candidate)
    {
        var currentCalibrationNode = CurrentActive;
        var currentCalibration = currentCalibrationNode.Value;
        var changedCalibrations = new List<BuretteMeasurementsGroup>();

        return ValidationStateBuilder
              .Pure()
              .Check(_ => currentCalibration.SetMeasurements(candidate))
              .Check(_ => MoveToNextState(currentCalibrationNode, changedCalibrations))
              .Check(_ => currentCalibration.ChangeCanBeRestarted(true))
              .Tap(_ => OnChange(changedCalibrations));
    }

    /// <summary>
    /// A group that is only ready to send its configuration drops to NotReadyForSendConfig, and the
    /// previous group is reset and advanced. A succeeded or failed group is reset and advanced
    /// itself. Any other state yields CouldNotRestartCalibration.
    /// </summary>
    internal Result<Unit, IValidationState> RestartLastCalibration()
    {
        var currentCalibrationNode = CurrentActive;

        return ValidationStateBuilder
              .Pure(currentCalibrationNode.Value)
              .Check(c =>
                     {
                         switch (currentCalibrationNode.Value)
                         {
                             // Needs a previous node, so the first group in ReadyForSendConfig
                             // falls through to the error case.
                             case { State: LarsActionsState.ReadyForSendConfig } when currentCalibrationNode.Previous is not null:
                                 return ValidationStateBuilder
                                       .Pure()
                                       .Check(_ => currentCalibrationNode.Value.ChangeState(LarsActionsState.NotReadyForSendConfig))
                                       .Check(_ => currentCalibrationNode.Previous.Value.Reset())
                                       .Check(_ => MoveToNextState(currentCalibrationNode.Previous))
                                       .Tap(_ => OnChange(new[] { currentCalibrationNode.Previous.Value, currentCalibrationNode.Value }));

                             case { State: LarsActionsState.Succeeded or LarsActionsState.Failed }:
                                 return ValidationStateBuilder
                                       .Pure()
                                       .Check(_ => currentCalibrationNode.Value.Reset())
                                       .Check(_ => MoveToNextState(currentCalibrationNode))
                                       .Tap(_ => OnChange(new[] { currentCalibrationNode.Value }));

                             default:
                                 return ValidationStateBuilder.AppendError(
                                     ValidationStateBuilder.Zero(),
                                     BuretteCalibrationErrors.CouldNotRestartCalibration(CurrentActive.Value.Id));
                         }
                     })
              .AsUnit();
    }

    /// <summary>
    /// Example: with groups A then B, A in ReadyForGetResults with calculations becomes Succeeded,
    /// and B goes from NotReadyForMeasurement to ReadyForSendConfig, giving the list [A, B].
    /// Without calculations A becomes Failed and B is untouched. Restart paths pass no list.
    /// </summary>
    private static Result<Unit, IValidationState> MoveToNextState(
        LinkedListNode<BuretteMeasurementsGroup> calibrationNode,
        List<BuretteMeasurementsGroup>? changedCalibrations = null)
    {
        var calibration = calibrationNode.Value;

        return SetNextState(calibration)
              .Tap(() => changedCalibrations?.Add(calibration))
              .CheckIf(_ => calibration.IsSucceeded && calibrationNode.Next is not null, c =>
                           SetNextState(calibrationNode.Next!.Value)
                          .Tap(() => changedCalibrations?.Add(calibrationNode.Next!.Value)));
    }

    /// <summary>
    /// Any state outside the three matched ones, such as Succeeded, Failed or
    /// NotReadyForSendConfig, yields NotSupportedLarsState, and ChangeState is then skipped.
    /// </summary>
    private static Result<Unit, IValidationState> SetNextState(BuretteMeasurementsGroup calibration)
        => (calibration switch
                 {
                     { State: LarsActionsState.NotReadyForMeasurement } => ValidationStateBuilder.Pure(LarsActionsState.ReadyForSendConfig),
                     { State: LarsActionsState.ReadyForSendConfig } => ValidationStateBuilder.Pure(LarsActionsState.ReadyForGetResults),
                     { State: LarsActionsState.ReadyForGetResults, Calculations: var calcResult } when calcResult.HasValue => ValidationStateBuilder.Pure(
                         LarsActionsState.Succeeded),
                     { State: LarsActionsState.ReadyForGetResults, Calculations: var calcResult } when calcResult.HasNoValue => ValidationStateBuilder.Pure(
                         LarsActionsState.Failed),
                     _ => ValidationStateBuilder.AppendError(
                         ValidationStateBuilder.Zero<LarsActionsState>(),
                         BuretteCalibrationErrors.NotSupportedLarsState(calibration.Id, calibration.State))!
                 })
                 .Check(calibration.ChangeState)
                 .AsUnit();

    /// <summary>
    /// Throws on null, and an empty collection raises no event, so calls that change nothing
    /// publish nothing.
    /// </summary>
    private void OnChange( IReadOnlyCollection<BuretteMeasurementsGroup> changedGroups)
    {
        changedGroups.ThrowIfNull();

        if (changedGroups.Count > 0)
        {
            AddDomainEvent(new BuretteMeasurementGroupsChangedEvent { ChangedMeasurementGroups = changedGroups });
        }
    }
}
