using System;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;
/// <summary>
/// Represents the state for a SEOI test.
/// </summary>
/// <seealso cref="NorreRo.Common.Domain.StateManager.ValidatableAbstractState&lt;PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto.SEOITestDto&gt;" />
public class SEOITestState : ValidatableAbstractState<SEOITestDto>, IEquatable<SEOITestState>
{
    /// <summary>
    /// Gets the setup state.
    /// </summary>
    /// <value>
    /// The setup state.
    /// </value>
    public SEOITestSetupState SetupState { get; }
    
    /// <summary>
    /// Gets the execution state.
    /// </summary>
    /// <value>
    /// The execution state.
    /// </value>
    public SEOITestExecutionState ExecutionState { get; }

    /// <summary>
    /// Gets the actions state.
    /// </summary>
    /// <value>
    /// The actions state.
    /// </value>
    public SEOITestActionsState ActionsState { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SEOITestState"/> class.
    /// </summary>
    /// <param name="dto">The data transfer object.</param>
    /// <param name="requestCourier">The request courier.</param>
    public SEOITestState(SEOITestDto dto, IRequestCourier requestCourier, SEOITestState previousState) : base(dto)
    {
        // The previous AsFoundExists is carried forward so the as-found query is not repeated on
        // every rebuild. It runs again only when there is no previous state or the previous value
        // is still null.
        SetupState = new SEOITestSetupState(dto, requestCourier, previousState?.SetupState.AsFoundExists);
        ExecutionState = new SEOITestExecutionState(dto);
        ActionsState = new SEOITestActionsState(dto);
        // All three child states share the same DTO instance.
        RegisterStates(SetupState, ExecutionState, ActionsState);
    }

    /// <summary>
    /// An invalid test is first evaluated as a valid one, then its errors switch off what they name (a load
    /// not made of the weights switches off the readings): its loads and actions stay open to mend it.
    /// </summary>
    public override async Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
    {
        await EvaluateValidState(cancellationToken).ConfigureAwait(false);
        await base.EvaluateInvalidState(validationErrors, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(obj as SEOITestState);
    /// <inheritdoc />
    public bool Equals(SEOITestState other)
    {
        // The children compare only their flags, so two test states are equal when every enabled
        // and action flag matches, whatever their DTOs hold.
        return other != null &&
               EqualityComparer<SEOITestSetupState>.Default.Equals(SetupState, other.SetupState) &&
               EqualityComparer<SEOITestExecutionState>.Default.Equals(ExecutionState, other.ExecutionState) &&
               EqualityComparer<SEOITestActionsState>.Default.Equals(ActionsState, other.ActionsState);
    }
    /// <inheritdoc />
    public override int GetHashCode()
    {
        // This combines the same three child hashes that Equals compares.
        var hashCode = 1213057770;
        hashCode = hashCode * -1521134295 + EqualityComparer<SEOITestSetupState>.Default.GetHashCode(SetupState);
        hashCode = hashCode * -1521134295 + EqualityComparer<SEOITestExecutionState>.Default.GetHashCode(ExecutionState);
        hashCode = hashCode * -1521134295 + EqualityComparer<SEOITestActionsState>.Default.GetHashCode(ActionsState);
        return hashCode;
    }
}
