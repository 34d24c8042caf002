using System;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;
/// <summary>
/// Represents the validation state for an SEOI test execution.
/// </summary>
public class SEOITestExecutionState : ValidatableAbstractState<SEOITestDto>, IEquatable<SEOITestExecutionState>
{
    /// <summary>
    /// Gets a value indicating whether the SEOI Test Execution State is enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if the SEOI Test Execution State is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool Enabled { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SEOITestExecutionState"/> class.
    /// </summary>
    /// <param name="obj">The SEOI test DTO.</param>
    public SEOITestExecutionState(SEOITestDto obj) : base(obj)
    {
    }
    /// <inheritdoc />
    public override Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // Execution is editable only for manual-entry tests that are not completed.
        Enabled = !CurrentValue.Completed && CurrentValue.IsManualEntry;
        return Task.CompletedTask;
    }
    /// <inheritdoc />
    public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
    {
        // Errors on test load or number of test points force execution off. This method never sets
        // it to true, so other errors leave Enabled unchanged.
        if (validationErrors.Any(c => c.PropertyName == nameof(PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates.SEOITestLoadCandidate.TestLoad) || c.PropertyName == nameof(PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects.SEOITestSetup.NumberOfTestPoints)))
        {
            Enabled = false;
        }
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(obj as SEOITestExecutionState);

    /// <inheritdoc />
    public bool Equals(SEOITestExecutionState other)
    {
        // Only Enabled is compared, which matches GetHashCode.
        return other != null &&
               Enabled == other.Enabled;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return -1711725586 + Enabled.GetHashCode();
    }
}
