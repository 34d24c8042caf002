/*
 * Works out which actions a static eccentricity test offers, from the wrapped test DTO and an
 * audit-record lookup. The flags are left at their defaults by the constructor and are set only
 * when EvaluateValidState runs, so they match the DTO only after an evaluation.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.StateManager;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State;

public class StaticEccentricityTestActionsState : ValidatableAbstractState<StaticEccentricityDto>, IEquatable<StaticEccentricityTestActionsState>
{
    private IStaticEccentricityAuditService _auditService;
    public bool Restartable { get; set; }
    public bool Abandonable { get; set; }
    public bool LoadTestResultsEnabled { get; private set; }
    public bool SendTestToAWIEnabled { get; private set; }

    public StaticEccentricityTestActionsState(StaticEccentricityDto obj, IStaticEccentricityAuditService auditService) : base(obj)
    {
        _auditService = auditService ?? throw new System.ArgumentNullException(nameof(auditService));
    }

    public override Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // Abandonable needs no confirmed indication and no audit record for this lane, conveyor
        // and stage. The single & evaluates both sides, so the audit service is queried even when
        // an indication is already confirmed.
        Abandonable = !CurrentValue.Execution.Indications.Any(c => c.Confirmed) &
                      !_auditService.AuditRecordExists(CurrentValue.TestId.LaneNumber, CurrentValue.TestId.ConveyorNumber, CurrentValue.TestId.Stage);

        // Example: an incomplete test with one confirmed indication gives Restartable true. A
        // completed test does not become restartable through this clause.
        Restartable = CurrentValue.Execution.Indications.Any(d => d.Confirmed) && !CurrentValue.Completed;

        // For manual entries the two AWI flags are not reassigned. They keep what an earlier
        // evaluation left, which is false on a new instance, and only confirmed indications can
        // make such a test restartable.
        if (!CurrentValue.IsManualEntry)
        {
            Restartable = Restartable || CurrentValue.TestSentToAWI;

            LoadTestResultsEnabled = CurrentValue.TestSentToAWI;

            SendTestToAWIEnabled = !CurrentValue.TestSentToAWI && !CurrentValue.Execution.Indications.Any(d => d.Confirmed);
        }

        return Task.CompletedTask;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as StaticEccentricityTestActionsState);
    }

    /// <summary>
    /// Abandonable is left out of equality and hashing, so two states that differ only in it
    /// compare equal.
    /// </summary>
    public bool Equals(StaticEccentricityTestActionsState other)
    {
        return other is not null &&
               Restartable == other.Restartable &&
               SendTestToAWIEnabled == other.SendTestToAWIEnabled &&
               LoadTestResultsEnabled == other.LoadTestResultsEnabled;
    }

    public override int GetHashCode()
    {
        int hashCode = 174346147;
        hashCode = hashCode * -1521134295 + SendTestToAWIEnabled.GetHashCode();
        hashCode = hashCode * -1521134295 + LoadTestResultsEnabled.GetHashCode();
        hashCode = hashCode * -1521134295 + Restartable.GetHashCode();
        return hashCode;
    }
}
