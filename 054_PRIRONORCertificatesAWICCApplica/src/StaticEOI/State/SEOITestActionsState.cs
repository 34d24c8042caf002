using System;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;

/// <summary>
/// Represents the state of the actions for an SEOI test.
/// </summary>
public class SEOITestActionsState : ValidatableAbstractState<SEOITestDto>, IEquatable<SEOITestActionsState>
{
    /// <summary>
    /// Gets or sets a value indicating whether the test is restartable.
    /// </summary>
    public bool Restartable { get; set; }

    /// <summary>
    /// Gets a value indicating whether loading test results is enabled.
    /// </summary>
    public bool LoadTestResultsEnabled { get; private set; }

    /// <summary>
    /// Gets a value indicating whether sending the test to AWI is enabled.
    /// </summary>
    public bool SendTestToAWIEnabled { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SEOITestActionsState"/> class.
    /// </summary>
    /// <param name="obj">The SEOI test data transfer object.</param>
    public SEOITestActionsState(SEOITestDto obj) : base(obj)
    {
    }

    /// <inheritdoc />
    public override Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // A test can be restarted once an indication is confirmed, unless it is completed.
        Restartable = CurrentValue.Execution.Indications.Any(d => d.State.ConfirmationState.Confirmed) && !CurrentValue.Completed;
        // Manual-entry tests skip the AWI flags, so those flags keep whatever value they already
        // had.
        if (!CurrentValue.IsManualEntry)
        {
            // Having sent the test to AWI also allows a restart, even when the test is completed.
            Restartable = Restartable || CurrentValue.TestSentToAWI;
            LoadTestResultsEnabled = CurrentValue.TestSentToAWI;
            // Sending is allowed only once, and only before any indication has been confirmed.
            SendTestToAWIEnabled = !CurrentValue.TestSentToAWI && !CurrentValue.Execution.Indications.Any(d => d.State.ConfirmationState.Confirmed);
        }
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(obj as SEOITestActionsState);

    /// <inheritdoc />
    public bool Equals(SEOITestActionsState other)
    {
        // Only the three flags are compared, not the DTO, so two states with the same flags are
        // equal.
        return other != null &&
               Restartable == other.Restartable &&
               SendTestToAWIEnabled == other.SendTestToAWIEnabled &&
               LoadTestResultsEnabled == other.LoadTestResultsEnabled;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        var hashCode = 174346147;
        hashCode = hashCode * -1521134295 + SendTestToAWIEnabled.GetHashCode();
        hashCode = hashCode * -1521134295 + LoadTestResultsEnabled.GetHashCode();
        hashCode = hashCode * -1521134295 + Restartable.GetHashCode();
        return hashCode;
    }
}
