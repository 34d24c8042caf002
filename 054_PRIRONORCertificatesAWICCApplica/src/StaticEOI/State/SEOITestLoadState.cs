using System;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;
/// <summary>
/// Represents the validation state for a specific SEOI test load.
/// </summary>
public class SEOITestLoadState : ValidatableAbstractState<SEOITestLoadDto>, IEquatable<SEOITestLoadState>
{
    /// <summary>
    /// This is captured when the state is built. A later send to AWI is only seen by a newly built
    /// state.
    /// </summary>
    private readonly bool _testSentToAWI;
    /// <summary>
    /// Gets a value indicating whether the SEOI Test Load State is enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if the SEOI Test Load State is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool Enabled { get; private set; }
    
    /// <summary>
    /// Gets a value indicating whether the test is completed.
    /// </summary>
    /// <value>
    /// <c>true</c> if the test is completed; otherwise, <c>false</c>.
    /// </value>
    public bool TestCompleted { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the test as found exists.
    /// </summary>
    public bool AsFoundExists { get; set; }
    
    /// <summary>
    /// Gets the current stage of the certification process.
    /// </summary>
    /// <value>
    /// The current stage of the certification process.
    /// </value>
    public string Stage { get; }

    /// <summary>
    /// Gets the indication summary DTO.
    /// </summary>
    public SEOIIndicationSummaryDto Indication { get; }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="SEOITestLoadState"/> class.
    /// </summary>
    /// <param name="obj">The SEOI test load DTO.</param>
    /// <param name="testCompleted">Indicates whether the test is completed.</param>
    public SEOITestLoadState(SEOITestLoadDto obj, SEOIIndicationSummaryDto indication, bool asFoundExists, bool testCompleted, bool testSentToAWI, string currentStage) : base(obj)
    {
        _testSentToAWI = testSentToAWI;
        Indication = indication;
        TestCompleted = testCompleted;
        // Settable so that SEOITestSetupState can push in the result of its as-found lookup after
        // construction.
        AsFoundExists = asFoundExists;
        Stage = currentStage;
    }

    public override Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // A load is editable only if the test is open, its own indication is unconfirmed and the
        // test has not been sent to AWI. It must also not be in the as-left stage while an
        // as-found test exists. For example, in the as-left stage with an existing as-found test
        // it is disabled. In any other stage AsFoundExists has no effect.
        Enabled = !TestCompleted 
                  && !Indication.State.ConfirmationState.Confirmed 
                  && (!AsFoundExists || Stage != CertificateStage.AsLeft.Name) 
                  && !_testSentToAWI;
        return Task.CompletedTask;
    }
    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(obj as SEOITestLoadState);
    /// <inheritdoc />
    public bool Equals(SEOITestLoadState other)
    {
        // Only Enabled is compared, so loads with different data but the same flag are equal.
        return other != null &&
               Enabled == other.Enabled;
    }
    /// <inheritdoc />
    public override int GetHashCode()
    {
        return -1711725586 + Enabled.GetHashCode();
    }
}
