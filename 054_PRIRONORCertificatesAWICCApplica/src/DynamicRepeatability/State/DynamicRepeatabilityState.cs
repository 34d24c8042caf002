/*
 * Combines three sub-states for a dynamic repeatability test into one validatable state over the
 * same DTO: setup, execution and actions. Each rebuild receives the previous state, so lookups
 * that were already answered (as-found and reproducibility) are passed on instead of queried
 * again. Equality and hashing defer to the sub-states, which compare only their computed flags.
 * Two instances built from different DTOs therefore compare equal when their flags match.
 */
using System;
using System.Collections.Generic;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State;

public class DynamicRepeatabilityState : ValidatableAbstractState<DynamicRepeatabilityDto>, IEquatable<DynamicRepeatabilityState>
{
    public DynamicRepeatabilityTestSetupState SetupState { get; }
    public DynamicRepeatabilityTestExecutionState ExecutionState { get; }
    public DynamicRepeatabilityTestActionsState ActionsState { get; }

    public DynamicRepeatabilityState(
        DynamicRepeatabilityDto dto,
        IDynamicNumberOfWeighingsService weighingsService,
        IRequestCourier requestCourier,
        IDynamicRepeatabilityAuditService auditService,
        DynamicRepeatabilityState previousState)
            : base(dto)
    {
        // A null previous state, or one whose lookup never succeeded, passes null, and the setup
        // sub-state then queries for the as-found test during evaluation.
        SetupState = new DynamicRepeatabilityTestSetupState(dto, requestCourier, previousState?.SetupState.AsFoundExists);
        ExecutionState = new DynamicRepeatabilityTestExecutionState(dto, weighingsService);
        // The actions sub-state gets the same carry-over for the reproducibility lookup, so a
        // known answer is not fetched again.
        ActionsState = new DynamicRepeatabilityTestActionsState(dto, auditService, requestCourier, previousState?.ActionsState.ReproducibilityTestExist);

        // Registered with the base state in setup, execution, actions order.
        RegisterStates(SetupState, ExecutionState, ActionsState);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as DynamicRepeatabilityState);
    }

    public bool Equals(DynamicRepeatabilityState other)
    {
        // Delegates to each sub-state's own Equals, so only their flags decide the result, never
        // the DTO values.
        return other is not null &&
               EqualityComparer<DynamicRepeatabilityTestSetupState>.Default.Equals(SetupState, other.SetupState) &&
               EqualityComparer<DynamicRepeatabilityTestExecutionState>.Default.Equals(ExecutionState, other.ExecutionState) &&
               EqualityComparer<DynamicRepeatabilityTestActionsState>.Default.Equals(ActionsState, other.ActionsState);
    }

    public override int GetHashCode()
    {
        // Uses the same three sub-states as Equals, so equal instances give equal hashes.
        int hashCode = 1213057770;
        hashCode = hashCode * -1521134295 + EqualityComparer<DynamicRepeatabilityTestSetupState>.Default.GetHashCode(SetupState);
        hashCode = hashCode * -1521134295 + EqualityComparer<DynamicRepeatabilityTestExecutionState>.Default.GetHashCode(ExecutionState);
        hashCode = hashCode * -1521134295 + EqualityComparer<DynamicRepeatabilityTestActionsState>.Default.GetHashCode(ActionsState);
        return hashCode;
    }
}
