/*
 * Builds the state for a dynamic reproducibility test by splitting one DTO into setup, execution
 * and actions sub-states, each given only the service it needs, and registering them with the
 * validatable base. The outer state's equality and hash depend only on those three sub-states.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State;

public class DynamicReproducibilityState 
    : ValidatableAbstractState<DynamicReproducibilityTestDto>, IEquatable<DynamicReproducibilityState>
{
    public TestSetupState SetupState { get; }
    public TestExecutionState ExecutionState { get; }
    public TestActionsState ActionsState { get; }

    public DynamicReproducibilityState(
        DynamicReproducibilityTestDto dto,
        IDynamicNumberOfWeighingsService weighingsService,
        IRequestCourier requestCourier,
        IReproducibilityAuditService reproducibilityAuditService,
        DynamicReproducibilityState? previousState)
        : base(dto)
    {
        // When previousState is null, the ?. chain passes null, and only AsFoundExists is carried
        // forward from an earlier state.
        SetupState = new TestSetupState(dto, requestCourier, previousState?.SetupState.AsFoundExists);
        ExecutionState = new TestExecutionState(dto, weighingsService);
        ActionsState = new TestActionsState(dto, reproducibilityAuditService);

        RegisterStates(SetupState, ExecutionState, ActionsState);
    }

    public override bool Equals(object? obj)
    {
        // A null obj or an object of another type becomes null through the cast, so the typed
        // overload returns false.
        return Equals(obj as DynamicReproducibilityState);
    }

    public bool Equals(DynamicReproducibilityState? other)
    {
        // The DTO and services are not compared; two states are equal when each pair of sub-states
        // is equal under that sub-state's own Equals.
        return other is not null &&
               EqualityComparer<TestSetupState>.Default.Equals(SetupState, other.SetupState) &&
               EqualityComparer<TestExecutionState>.Default.Equals(ExecutionState, other.ExecutionState) &&
               EqualityComparer<TestActionsState>.Default.Equals(ActionsState, other.ActionsState);
    }

    public override int GetHashCode()
    {
        // The hash uses the same three members as Equals, so equal states hash alike, and the
        // multiply-add may wrap silently in the default unchecked context.
        int hashCode = 1213057770;
        hashCode = hashCode * -1521134295 + EqualityComparer<TestSetupState>.Default.GetHashCode(SetupState);
        hashCode = hashCode * -1521134295 + EqualityComparer<TestExecutionState>.Default.GetHashCode(ExecutionState);
        hashCode = hashCode * -1521134295 + EqualityComparer<TestActionsState>.Default.GetHashCode(ActionsState);
        return hashCode;
    }
}
